/*
 * Converts a DocumentNode tree into WPF flow-document blocks (sections, paragraphs, lists, tables
 * and UI containers), layering style settings taken from the node and its ancestors. Generate
 * first calls InitializeLookupTable, which walks from the start node up to the root to fill a
 * one-shot settings list and seed three settings stacks. It then calls ToBlock, which recurses by
 * node kind and pushes settings onto those stacks before visiting children and pops them
 * afterwards. Each node's Host records the element built for it, and some kinds refill an existing
 * Host instead of building a new one, which Reset undoes. Media nodes become controls built from
 * XAML text or created by reflection, with paths read from properties of ViewModel.
 */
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
using GarreLix.Xml;

namespace GarreLix.Documents.Generators
{
	public partial class BlockGenerator : GeneratorBase
	{
		/// <summary>
		/// Setting a non-null Run starts a one-shot timer that scrolls it into view about 0.8
		/// seconds later, after pending layout work has had a chance to run; setting null only
		/// clears the target.
		/// </summary>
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
					// Each non-null assignment creates a new timer, so two quick assignments start
					// two timers; the first tick scrolls to the current target and clears it, and
					// the second tick then finds null and only stops.
					this._autoSeekTimer = new System.Windows.Threading.DispatcherTimer(System.Windows.Threading.DispatcherPriority.Background);
					this._autoSeekTimer.Tick += OnAutoSeekTimerTick;
					this._autoSeekTimer.Interval = System.TimeSpan.FromSeconds(0.8);
					this._autoSeekTimer.Start();
				}
			} 
		}

		/// <summary>
		/// Runs once per timer: it scrolls to the target if one is still set, then unsubscribes and
		/// stops so the timer never fires again.
		/// </summary>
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

		/// <summary>
		/// Read only through reflection (ResourceBaseUri, ImagesUri, AudiosUri, VideosUri); while
		/// it is null, image, audio and video links produce no element.
		/// </summary>
		public object ViewModel = null;
		/// <summary>
		/// Passed to NumberingHelper.DoEvents at the start of each ToBlock, BlockToTable and
		/// ToTableCell call.
		/// </summary>
		public System.Windows.Threading.Dispatcher UiDispatcher = null;

		private DispatcherTimer _autoSeekTimer = null;
		private Run _autoSeekTarget = null;
		/// <summary>
		/// Set by Generate and not read anywhere in this class.
		/// </summary>
		private bool _noAutoShows = false;
		/// <summary>
		/// One-shot ancestor settings: the first Heading, Article or Paragraph built applies them
		/// all and then clears the list, so later siblings do not get them again.
		/// </summary>
		private List<TextSettings> _propertyList = new List<TextSettings>();
		/// <summary>
		/// Settings of the root node found by InitializeLookupTable, or null when the walk does not
		/// end on a Root node; Generate uses it to pick the background brush.
		/// </summary>
		private ArticleSettings _pDefault = null;
		/// <summary>
		/// Holds Generate's isEditMode; in edit mode a Root node is rebuilt on every call and shows
		/// its name and its non-structural children.
		/// </summary>
		private bool _isInMarkupElement = false;
		/// <summary>
		/// Paragraph settings in effect for the current recursion depth; every new Paragraph
		/// applies all of them, from the most recent push downwards.
		/// </summary>
		private Stack<ParagraphSettings> _articlePropertyStack = new Stack<ParagraphSettings>();
		/// <summary>
		/// Heading-title settings; each heading paragraph applies every entry, so nested headings
		/// inherit their outer headings' title styles.
		/// </summary>
		private Stack<BlockSettings> _pPropertyStack = new Stack<BlockSettings>();
		/// <summary>
		/// Heading-body settings; when it is non-empty a heading wraps its children in an extra
		/// section styled by every entry.
		/// </summary>
		private Stack<LogicSectionSettings> _propertyStack = new Stack<LogicSectionSettings>();

		#region 外部アクセスメソッド
        /// <summary>
        /// Same as the full overload with noAutoShows set to true.
        /// </summary>
        public Block Generate(DocumentNode topNode, bool isEditMode, out Brush Background)
        {
			return this.Generate(topNode, isEditMode, true, out Background);
        }

        /// <summary>
        /// InitializeLookupTable must run before ToBlock because ToBlock reads the list and stacks
        /// it prepares; in edit mode the returned brush is the root's FrontBrush, otherwise its
        /// BackgroundBrush, and it is null when no root settings were found.
        /// </summary>
        public Block Generate(DocumentNode topNode, bool isEditMode, bool noAutoShows, out Brush Background)
        {
			this._isInMarkupElement = isEditMode;
			// Clears any pending scroll target from an earlier build; assigning null starts no
			// timer.
			this.ScrollTarget = null;
			this._noAutoShows = noAutoShows;

			this.InitializeLookupTable(topNode);

			if (this._pDefault == null)
				Background = null;
			else
			{
				if (isEditMode)
					Background = this._pDefault.FrontBrush;
				else
					Background = this._pDefault.BackgroundBrush;
			}

			// Shows the wait cursor while the whole tree is converted on the calling thread.
			Mouse.SetCursor(Cursors.Wait);
			Block block = this.ToBlock(topNode);
			Mouse.SetCursor(Cursors.Arrow);

			return block;
        }

		/// <summary>
		/// Clears Host on the node and all its descendants, so the next ToBlock builds fresh
		/// elements instead of refilling the old ones.
		/// </summary>
		public void Reset(DocumentNode topNode)
		{
			topNode.Host = null;
			foreach (DocumentNode n in topNode.Children)
				this.Reset(n);
		}
		#endregion

		#region ルックアップテーブルなどの初期設定
        /// <summary>
        /// Walks from topNode's parent up to the first node whose kind is not above Root in the
        /// NodeKind2 order; topNode itself is skipped because ToBlock applies its own settings.
        /// Entries are added nearest ancestor first and root last, so each new Stack has the root's
        /// entry on top.
        /// </summary>
        private void InitializeLookupTable(DocumentNode topNode)
        {
			if (this._propertyList.Count > 0)
				this._propertyList.Clear();

			DocumentNode workNode = topNode;
            List<BlockSettings> propertyList = new List<BlockSettings>();
			List<ParagraphSettings> articlePropertyList = new List<ParagraphSettings>();
			List<LogicSectionSettings> blockquotePropertyList = new List<LogicSectionSettings>();

			// The loop depends on Root sorting below every kind it should climb through; it stops
			// on Root or on any kind at or below it.
			while (workNode.NodeType.Kind > NodeKind2.Root)
			{
				// Only TextSettings-derived properties are collected; an ancestor with other
				// properties contributes nothing but is still passed on the way up.
				if (workNode != topNode && workNode.Item.Properties is TextSettings)
				{
					this._propertyList.Add(workNode.Item.Properties as TextSettings);

					if (workNode.NodeType.Kind == NodeKind2.Article)
					{
						LogicSectionSettings art = workNode.Item.Properties as LogicSectionSettings;
						if (art != null && art.Paragraphs != null)
							articlePropertyList.Add(art.Paragraphs);
					}
					else if (workNode.NodeType.Kind == NodeKind2.Heading)
					{
						SectionSettings blk = workNode.Item.Properties as SectionSettings;
						if (blk != null)
						{
							if (blk.Title != null)
								propertyList.Add(blk.Title);
							if (blk.Body != null)
								blockquotePropertyList.Add(blk.Body);
						}
					}
				}
				workNode = workNode.Parent;
			}

			// Root-level defaults are added after all ancestors: the body, the section and finally
			// the ArticleSettings itself.
			if (workNode.NodeType.Kind == NodeKind2.Root)
			{
				ArticleSettings rt = workNode.Item.Properties as ArticleSettings;
				if (rt != null)
				{
					if (rt.Body != null)
					{
						this._propertyList.Add(rt.Body);
						if (rt.Body.Paragraphs != null)
							articlePropertyList.Add(rt.Body.Paragraphs);
					}
					if (rt.Section != null)
					{
						this._propertyList.Add(rt.Section);
						if (rt.Section.Title != null)
							propertyList.Add(rt.Section.Title);
						if (rt.Section.Body != null)
							blockquotePropertyList.Add(rt.Section.Body);
					}
					this._propertyList.Add(rt);
				}
				// Assigned even when the cast gave null, so a Root node without ArticleSettings
				// leaves no default brush.
				this._pDefault = rt;
			}
			else
				this._pDefault = null;

			// Replaces rather than clears the stacks, so nothing pushed during an earlier Generate
			// call carries over.
			this._articlePropertyStack = new Stack<ParagraphSettings>(articlePropertyList);
            this._pPropertyStack = new Stack<BlockSettings>(propertyList);
            this._propertyStack = new Stack<LogicSectionSettings>(blockquotePropertyList);
        }
        #endregion

		#region Block要素の生成
        /// <summary>
        /// Returns the block for one node, or null for kinds it does not handle; every caller skips
        /// null results, so such nodes simply disappear from the output.
        /// </summary>
        private Block ToBlock(DocumentNode workNode)
        {
			NumberingHelper.DoEvents(this.UiDispatcher);

			switch (workNode.NodeType.Kind)
			{
				case NodeKind2.Root:
				{
					// Outside edit mode an already built root is refilled in place (else branch);
					// in edit mode it is rebuilt every time.
					if (workNode.Host == null || this._isInMarkupElement)
					{
						// Each element gets its own cache dictionary, shared by every ApplyTo call
						// on that element.
						Dictionary<string, bool> sCache = new Dictionary<string, bool>();
						Dictionary<string, bool> pCache = new Dictionary<string, bool>();
						Dictionary<string, bool> cCache = new Dictionary<string, bool>();

						ArticleSettings rt = workNode.Item.Properties as ArticleSettings;
						Section sc = new Section();
						sc.Tag = workNode;
						workNode.Host = sc;
						if (rt != null)
                            rt.ApplyTo(sc, sCache);

						// In edit mode the root's caches are cleared before the header is styled,
						// and the root shows its own name plus only its non-structural children.
						if (this._isInMarkupElement)
						{
							sCache.Clear();

							Section rootDiv = new Section();
							if (rt != null && rt.Header != null)
							{
								rt.Header.ApplyTo(rootDiv, sCache);
								if (rt.Header.Paragraphs != null)
									this._articlePropertyStack.Push(rt.Header.Paragraphs);
							}
							Paragraph p = new Paragraph();

							if (rt != null)
							{
								if (rt.Title != null)
									rt.Title.ApplyTo(p, pCache);
							}

							Run r = new Run();
							r.Text = workNode.Item.Name;
							p.Inlines.Add(r);
							rootDiv.Blocks.Add(p);

							// This branch keeps the children that IsStructural rejects; the
							// view-mode branch below keeps the opposite set.
							var bNodes = ( from d in workNode.Children where !NodeTypeInfo.IsStructural(d) select d );
							foreach (DocumentNode n in bNodes)
							{
								Block blk = this.ToBlock(n);
								if (blk != null)
									rootDiv.Blocks.Add(blk);
							}

							sc.Blocks.Add(rootDiv);

							if (rt != null && rt.Header != null && rt.Header.Paragraphs != null)
								this._articlePropertyStack.Push(rt.Header.Paragraphs);
						}
						else
						{
							// When the root has Body settings, the children go into an inner
							// section nested as the first block of the outer one; the reuse branch
							// relies on that layout to find the inner section.
							if (rt != null && rt.Body != null)
							{
								Section sc2 = new Section();
								sc.Blocks.Add(sc2);

								rt.Body.ApplyTo(sc2, sCache);
								if (rt.Body.Paragraphs != null)
									this._articlePropertyStack.Push(rt.Body.Paragraphs);
								sc = sc2;
							}

							// In view mode only structural children are rendered under the root.
							IEnumerable<DocumentNode> bNodes = ( from d in workNode.Children where NodeTypeInfo.IsStructural(d) select d );
                            List<Block> blist = new List<Block>();
							foreach (DocumentNode n in bNodes)
							{
								Block blk = this.ToBlock(n);
								if (blk != null)
                                    blist.Add(blk);
							}
							sc.Blocks.AddRange(blist);

							// The pop matches the push made for rt.Body.Paragraphs, so the stack
							// depth is back to where it was before this root.
							if (rt != null && rt.Body != null && rt.Body.Paragraphs != null)
								this._articlePropertyStack.Pop();
						}

						return sc;
					}
					else
					{
						//
						// 作られた部分は再利用する
						//
						Section sc = workNode.Host as Section;
						ArticleSettings rt = workNode.Item.Properties as ArticleSettings;
						if (rt != null && rt.Body != null)
						{
							// Takes the first block of the existing section, which the build
							// branch created as the body section when Body settings were present.
							var rtDummy = sc.Blocks.GetEnumerator();
							rtDummy.MoveNext();
							sc = rtDummy.Current as Section;
							if (rt.Body.Paragraphs != null)
							{
								this._articlePropertyStack.Push(rt.Body.Paragraphs);
                            }
						}

						// Only children are rebuilt on reuse; the styles already applied to the
						// sections are left unchanged.
						sc.Blocks.Clear();

						var bNodes = ( from d in workNode.Children where NodeTypeInfo.IsStructural(d) select d );
                        List<Block> blist = new List<Block>();
                        foreach (DocumentNode n in bNodes)
                        {
                            Block blk = this.ToBlock(n);
                            if (blk != null)
                                blist.Add(blk);
                        }
                        sc.Blocks.AddRange(blist);

						if (rt != null && rt.Body != null && rt.Body.Paragraphs != null)
						{
							this._articlePropertyStack.Pop();
						}
						return sc;

					}
				}

				// A plain grouping section: it applies its own settings and, while its children
				// are built, makes its paragraph settings active, with no filtering of children.
				case NodeKind2.Block:
				{
					LogicSectionSettings ps = workNode.Item.Properties as LogicSectionSettings;
					Section csc = new Section();
					csc.Tag = workNode;
					workNode.Host = csc;

					if (ps != null)
					{
						Dictionary<string, bool> pCache = new Dictionary<string, bool>();
						ps.ApplyTo(csc, pCache);
						if (ps.Paragraphs != null)
							this._articlePropertyStack.Push(ps.Paragraphs);
					}

					foreach (DocumentNode n in workNode.Children)
					{
						Block blk = this.ToBlock(n);
						if (blk != null)
							csc.Blocks.Add(blk);
					}

					if (ps != null && ps.Paragraphs != null)
						this._articlePropertyStack.Pop();

					return csc;
				}

				// Builds a section holding a numbered title paragraph followed by the children,
				// styled by its own settings, by the root's Section settings when the nearest
				// non-heading ancestor is the root, and by any pending one-shot settings.
				case NodeKind2.Heading:
				{
					SectionSettings c = workNode.Item.Properties as SectionSettings;
					Dictionary<string, bool> iCache = new Dictionary<string, bool>();
					Dictionary<string, bool> pCache = new Dictionary<string, bool>();
					Dictionary<string, bool> fCache = new Dictionary<string, bool>();

					Section iSctn = new Section();
					iSctn.Tag = workNode;
					workNode.Host = iSctn;
					if (c != null)
						c.ApplyTo(iSctn, iCache);

					// Skips over enclosing headings so nested headings also pick up the root-level
					// section style.
					DocumentNode parent = workNode.Parent;
					while (parent != null && parent.Item.NodeType.Kind == NodeKind2.Heading)
						parent = parent.Parent;

					if (parent != null && parent.NodeType.Kind == NodeKind2.Root)
					{
						if (parent.Item.Properties != null && (parent.Item.Properties as ArticleSettings).Section != null)
						{
							SectionSettings rootQuote = (parent.Item.Properties as ArticleSettings).Section;
							rootQuote.ApplyTo(iSctn, iCache);
						}
					}

					// Consumes the one-shot ancestor settings; after the Clear, no other element
					// receives them.
					if (this._propertyList.Count > 0)
					{
						foreach (TextSettings b in this._propertyList)
							b.ApplyTo(iSctn, iCache);
						this._propertyList.Clear();
					}

					Paragraph hp = new Paragraph();
					hp.Tag = workNode;
					if (c != null && c.Title != null)
						this._pPropertyStack.Push(c.Title);
					// Applies every title setting currently stacked, including this heading's own,
					// which was just pushed and so comes first.
					foreach (BlockSettings prop in this._pPropertyStack.ToArray())
						prop.ApplyTo(hp, pCache);

					iSctn.Blocks.Add(hp);

					Run r = new Run();
					r.Tag = workNode;
					// The text is the string from NumberingHelper.GetNumber, then ") ", then the
					// node's name.
					r.Text = NumberingHelper.GetNumber(workNode) + ") " + workNode.Item.Name;
					hp.Inlines.Add(r);

					if (c != null && c.Body != null)
						this._propertyStack.Push(c.Body);

					// When any body setting is active, the children are wrapped in an extra
					// section carrying those styles; otherwise they go straight into the heading
					// section.
					if (this._propertyStack.Count > 0)
					{
						Section fSctn = new Section();
						fSctn.Tag = workNode;
						foreach (LogicSectionSettings prop in this._propertyStack.ToArray())
							prop.ApplyTo(fSctn, fCache);

						List<Block> blist = new List<Block>();
						foreach (DocumentNode n in workNode.Children)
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
						foreach (DocumentNode n in workNode.Children)
						{
							Block blk = this.ToBlock(n);
							if (blk != null)
								blist.Add(blk);
						}
						iSctn.Blocks.AddRange(blist);
					}

					// These pops match the two conditional pushes above, so every stack is back to
					// its depth on entry.
					if (c != null && c.Title != null)
						this._pPropertyStack.Pop();
					if (c != null && c.Body != null)
						this._propertyStack.Pop();

					return iSctn;
				}

				// On a first build the section is styled by the node's own settings, by the Body
				// settings of enclosing headings, and by the root's Section.Body and Body; on
				// reuse only the children are rebuilt.
				case NodeKind2.Article:
				case NodeKind2.ArticleBody:
				{
					if (workNode.Host == null)
					{
						Section aSctn = new Section();
						aSctn.Tag = workNode;
						workNode.Host = aSctn;

						Dictionary<string, bool> aCache = new Dictionary<string, bool>();
						LogicSectionSettings fs = workNode.Item.Properties as LogicSectionSettings;
						if (fs != null)
							fs.ApplyTo(aSctn, aCache);

						// Skips enclosing Article nodes first, so an article nested in another
						// article still reaches the headings and root above them.
						DocumentNode parent = workNode.Parent;
						while (parent != null && parent.Item.NodeType.Kind == NodeKind2.Article)
							parent = parent.Parent;

						// Applies the Body settings of each enclosing heading from the nearest
						// outward, stopping at the first ancestor that is not a heading.
						while (parent != null && parent.NodeType.Kind == NodeKind2.Heading)
						{
							if (parent.Item.Properties != null && (parent.Item.Properties as SectionSettings).Body != null)
								(parent.Item.Properties as SectionSettings).Body.ApplyTo(aSctn, aCache);
							parent = parent.Parent;
						}

						if (parent != null && parent.NodeType.Kind == NodeKind2.Root)
						{
							ArticleSettings rt = parent.Item.Properties as ArticleSettings;
							if (parent.Item.Properties != null && rt.Section != null)
							{
								SectionSettings rootQuote = rt.Section;
								if (rootQuote.Body != null)
									rootQuote.Body.ApplyTo(aSctn, aCache);
							}
							if (parent.Item.Properties != null && rt.Body != null)
								rt.Body.ApplyTo(aSctn, aCache);
						}

						if (this._propertyList.Count > 0)
						{
							foreach (TextSettings b in this._propertyList)
								b.ApplyTo(aSctn, aCache);
							this._propertyList.Clear();
						}

						// Makes this article's paragraph settings active only while its children
						// are built; the matching pop follows the loop.
						if (fs != null && fs.Paragraphs != null)
							this._articlePropertyStack.Push(fs.Paragraphs);

						List<Block> blist = new List<Block>();
						foreach (DocumentNode n in workNode.Children)
						{
							Block blk = this.ToBlock(n);
							if (blk != null)
								blist.Add(blk);
						}
						aSctn.Blocks.AddRange(blist);

						if (fs != null && fs.Paragraphs != null)
							this._articlePropertyStack.Pop();

						return aSctn;
					}
					else
					{
						//
						// 作られた部分は再利用する
						//
						Section aSctn = workNode.Host as Section;
						LogicSectionSettings fs = workNode.Item.Properties as LogicSectionSettings;
						if (fs != null && fs.Paragraphs != null)
							this._articlePropertyStack.Push(fs.Paragraphs);

						List<Block> blist = new List<Block>();
						// The old blocks are removed before rebuilding, and the node's style
						// settings are not applied again.
						aSctn.Blocks.Clear();
						foreach (DocumentNode n in workNode.Children)
						{
							Block blk = this.ToBlock(n);
							if (blk != null)
								blist.Add(blk);
						}
						aSctn.Blocks.AddRange(blist);

						if (fs != null && fs.Paragraphs != null)
							this._articlePropertyStack.Pop();

						return aSctn;
					}
				}

				// A paragraph is styled in order by its own settings, by the settings
				// GetExtendedRunProperty collects from its parent, by every active paragraph
				// setting, and by any pending one-shot settings.
				case NodeKind2.Paragraph:
				case NodeKind2.ParagraphBody:
				{
					if (workNode.Host == null)
					{
						Paragraph p = new Paragraph();
						p.Tag = workNode;
						workNode.Host = p;

						Dictionary<string, bool> pCache = new Dictionary<string, bool>();
						if (workNode.Item.Properties != null)
							(workNode.Item.Properties as TextSettings).ApplyTo(p, pCache);

						DocumentNode parent = workNode.Parent;
						List<ParagraphSettings> extList = new List<ParagraphSettings>();
						DocumentNode scopeNode;
						// scopeNode is returned by GetExtendedRunProperty but not used here.
						this.GetExtendedRunProperty(parent, extList, out scopeNode);
						foreach (ParagraphSettings prop in extList)
							prop.ApplyTo(p, pCache);

						foreach (ParagraphSettings prop in this._articlePropertyStack.ToArray())
							prop.ApplyTo(p, pCache);

						if (this._propertyList.Count > 0)
						{
							foreach (TextSettings b in this._propertyList)
								b.ApplyTo(p, pCache);
							this._propertyList.Clear();
						}

						// Text children are expanded by ToInlines into several inlines; every
						// other kind becomes at most one inline through BuildInline.
						List<Inline> inlines = new List<Inline>();
						foreach (DocumentNode n in workNode.Children)
						{
							if (n.NodeType.Kind != NodeKind2.Text)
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
						Paragraph p = workNode.Host as Paragraph;
						// Reuse keeps the paragraph and its styles but replaces all of its
						// inlines.
						p.Inlines.Clear();

						foreach (DocumentNode n in workNode.Children)
						{
							if (n.NodeType.Kind != NodeKind2.Text)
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

				// Each item gets its own settings first, then the list's item style; when an
				// alternate style exists, items with an odd index get it instead, so for three
				// items indexes 0 and 2 use ItemSettings and index 1 uses AlterItemSettings.
				case NodeKind2.List:
				{
					List list = new List();
					List<ListItem> itemList = new List<ListItem>();
					DocumentNode wNode = workNode;
					list.Tag = wNode;
					workNode.Host = list;
					ListItemSettings listProp = null;
					ListItemSettings markerProps = null;
					if (wNode.Item.Properties != null)
					{
						Dictionary<string, bool> listCache = new Dictionary<string, bool>();
						ListSettings lList = wNode.Item.Properties as ListSettings;
						lList.ApplyTo(list, listCache);
                        listProp = lList.ItemSettings;
						markerProps = lList.AlterItemSettings;
					}
					int delOrd = 0;
					foreach (DocumentNode n in wNode.Children)
					{
						DocumentNode liWNode = n;
						ListItem li = new ListItem();
						li.Tag = liWNode;
						liWNode.Host = li;
						Dictionary<string, bool> itemCache = new Dictionary<string, bool>();
						if (liWNode.Item.Properties != null)
							(liWNode.Item.Properties as TextSettings).ApplyTo(li, itemCache);
						// Without alternate settings every item gets ItemSettings whatever its
						// index.
						if (listProp != null && (markerProps == null || (delOrd % 2 == 0)))
							listProp.ApplyTo(li, itemCache);
						if (markerProps != null && delOrd % 2 != 0)
							markerProps.ApplyTo(li, itemCache);

						// An item's children are built as blocks, so lists can hold paragraphs,
						// nested lists, tables and so on.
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

				case NodeKind2.Table:

					return this.BlockToTable(workNode);

				// On first build, creates a container whose child is a StackPanel, or a
				// ScrollViewer wrapping it, with one DockPanel per linked item; on reuse the
				// existing container is returned without rebuilding.
				case NodeKind2.Media:
				{
					if (workNode.Host == null)
					{
					    BlockUIContainer container = new BlockUIContainer();
					    container.Tag = workNode;
					    workNode.Host = container;

					    // The namespace manager makes plain and x: prefixed names in text/ items
					    // resolve to the standard WPF XAML namespaces.
					    NameTable nt = new NameTable();
					    XmlNamespaceManager nsmgr = new XmlNamespaceManager(nt);
					    nsmgr.AddNamespace(string.Empty, "http://schemas.microsoft.com/winfx/2006/xaml/presentation");
					    nsmgr.AddNamespace("x", "http://schemas.microsoft.com/winfx/2006/xaml");
					    List<XNameSpace> controlList = new List<XNameSpace>();

					    BlockContainerSettings mp = workNode.Item.Properties as BlockContainerSettings;
					    if (mp != null)
					    {
					        foreach (ItemWrapper<XNameSpace> ctrl in (List<ItemWrapper<XNameSpace>>)mp.XNameSpaces)
					        {
					            // Each configured prefix maps to a CLR namespace in the given
					            // assembly, so XAML text can use those controls; the same entries
					            // are passed to the image, audio and video builders.
					            string str = @"clr-namespace:" + ctrl.Value.NameSpaceUri + @";assembly=" + ctrl.Value.Location;
					            nsmgr.AddNamespace(ctrl.Value.Prefix, str);
					            controlList.Add(ctrl.Value);
					        }

					        Dictionary<string, bool> pCache = new Dictionary<string, bool>();
					        mp.ApplyTo(container, pCache);
					    }

					    XmlParserContext cxt = new XmlParserContext(null, nsmgr, null, XmlSpace.Default);

					    StackPanel contents = new StackPanel();
					    if (mp != null)
					    {
					        // A ScrollViewer is added when either scroll flag has a value; a flag
					        // set to true gives Auto scrollbars and a flag set to false or absent
					        // gives Hidden, and the size then goes on the viewer rather than on
					        // the panel.
					        if (mp.HorizontalScroll.HasValue || mp.VerticalScroll.HasValue)
					        {
					            ScrollViewer sv = new ScrollViewer();
					            container.Child = sv;

					            if (mp.HorizontalScroll.HasValue && mp.HorizontalScroll.Value)
					                sv.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
					            else
					                sv.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
					            if (mp.VerticalScroll.HasValue && mp.VerticalScroll.Value)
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

					    // Items not yet loaded are refreshed before their MimeType and Text are
					    // read.
					    foreach (ContentItem media in workNode.Links)
					    {
					        if (!media.Item.IsLoaded)
					            media.Item.Refresh();

					        DockPanel dock = new DockPanel();
					        UIElement uiElement = null;

					        if (media.Item.MimeType.StartsWith("text/"))
					        {
					            // The item's text is read as an element fragment using the
					            // namespace context above, with DTD processing prohibited and no
					            // resolver, so no external entities are fetched.
					            XmlTextReader xtr = new XmlTextReader(media.Item.Text, XmlNodeType.Element, cxt);
					            xtr.DtdProcessing = DtdProcessing.Prohibit;
					            xtr.XmlResolver = null;
					            try
					            {
					                // A parse or load failure leaves uiElement null, so that item
					                // shows as an empty DockPanel.
					                uiElement = XamlReader.Load(xtr) as UIElement;
					            }
					            catch {}
					        }
					        else if (media.Item.MimeType.StartsWith("image/"))
					        {
					            uiElement = CreateImage(controlList, media);
					        }
					        else if (media.Item.MimeType.StartsWith("audio/"))
					        {
					            uiElement = CreateAudio(controlList, media);
					        }
					        else if (media.Item.MimeType.StartsWith("video/"))
					        {
					            uiElement = CreateVideo(controlList, media);
					        }

					        if (uiElement != null)
					            dock.Children.Add(uiElement);

					        // The DockPanel is added even when no element was created, so each
					        // link still takes one slot in the panel.
					        contents.Children.Add(dock);
					    }
					    return container;
					}
					else
					    return workNode.Host as BlockUIContainer;
				}

				// A section holding a paragraph with the node's name, followed by the children's
				// blocks.
				case NodeKind2.Title:
				{
					Dictionary<string, bool> sCache = new Dictionary<string, bool>();
					Dictionary<string, bool> pCache = new Dictionary<string, bool>();
					CategorySettings ds = workNode.Item.Properties as CategorySettings;
					Section tSctn = new Section();
					Paragraph tp = new Paragraph();
					tSctn.Tag = workNode;
					workNode.Host = tSctn;
					if (ds != null)
					{
						ds.ApplyTo(tSctn, sCache);
						if (ds.Title != null)
							ds.Title.ApplyTo(tp, pCache);
					}

					Run r = new Run();
					r.Text = workNode.Item.Name;
					tp.Inlines.Add(r);
					tSctn.Blocks.Add(tp);

					foreach (DocumentNode n in workNode.Children)
					{
						Block blk = this.ToBlock(n);
						if (blk != null)
							tSctn.Blocks.Add(blk);
					}

					return tSctn;
				}

				// A single paragraph with the node's name as its only text.
				case NodeKind2.Caption:
				{
					Paragraph cp = new Paragraph();
					cp.Tag = workNode;
					workNode.Host = cp;

					if (workNode.Item.Properties != null)
					{ 
						Dictionary<string, bool> pCache = new Dictionary<string, bool>();
						(workNode.Item.Properties as TextSettings).ApplyTo(cp, pCache);
                    }

					Run r = new Run();
					r.Text = workNode.Item.Name;
					cp.Inlines.Add(r);

					return cp;
				}

				// A paragraph with the node's name, then the text of the first linked item only,
				// then each child converted by BuildInline.
				case NodeKind2.Label:
				{
					Paragraph cp = new Paragraph();
					cp.Tag = workNode;
					workNode.Host = cp;

					if (workNode.Item.Properties != null)
					{ 
						Dictionary<string, bool> pCache = new Dictionary<string, bool>();
						(workNode.Item.Properties as TextSettings).ApplyTo(cp, pCache);
                    }

					Run r = new Run();
					r.Text = workNode.Item.Name;
					cp.Inlines.Add(r);

					if (workNode.Links.Count > 0)
					{
						Run textRun = new Run();
						textRun.Text = workNode.Links[0].Item.Text;
						cp.Inlines.Add(textRun);
					}

					foreach (DocumentNode d in workNode.Children)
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

		/// <summary>
		/// Match evaluator for the overload below: "__lt__" becomes "&lt;", "__gt__" becomes
		/// "&gt;", and any other match becomes "??".
		/// </summary>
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

		/// <summary>
		/// Replaces every "__lt__" and "__gt__" marker with the matching angle bracket, then turns
		/// each CRLF pair into a single space.
		/// </summary>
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

        /// <summary>
        /// Turns each linked text item into inlines: lines are joined into one string, wrapped in
        /// &lt;p&gt; if needed, normalised by the HTML parser and then read as XML by ToInline. A
        /// failing item shows a message box and is skipped, while the other items are still
        /// processed.
        /// </summary>
        private Inline[] ToInlines(DocumentNode workNode)
        {
			List<Inline> inlineList = new List<Inline>();
            
			foreach (ContentItem wBook in workNode.Links)
			{
				if (!wBook.Item.IsLoaded)
					wBook.Item.Refresh();

				// Items whose MIME type does not start with "text/" are skipped.
				if (!wBook.Item.MimeType.StartsWith("text/"))
					continue;

				TextSettings prop = workNode.Item.Properties as TextSettings;

				// Used to collapse any run of two or more whitespace characters inside a line into
				// one space.
				Regex eol = new Regex(@"\s{2,}", RegexOptions.Singleline);

				string[] lines = wBook.Item.Text.Split('\n');
				// Records a trailing space or tab before lines are trimmed, so the last inline can
				// get a space back after conversion.
				bool spaceAdd = (wBook.Item.Text.EndsWith(" ") || wBook.Item.Text.EndsWith("\t"));
				string text = "";

				for (int ind = 0; ind < lines.Length; ind++)
				{
					// Trailing spaces, tabs and carriage returns are trimmed, so CRLF and LF input
					// behave the same.
					string validLine = lines[ind].TrimEnd(" \t\r".ToCharArray());

					char lastChar = '\0';
					if (validLine.Length > 0)
						lastChar = validLine[validLine.Length - 1];
					else
					{
						// For a blank line the joining decision uses the last character of the
						// nearest earlier non-blank line; if there is none, lastChar stays '\0'.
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

					// A space is added only after a line that ends in printable ASCII and is not
					// the last line; for example "Hello" and "world" join as "Hello world", while
					// a line ending in a non-ASCII character joins the next line with no space.
					if (lastChar >= '!' && lastChar <= '~' && ind < (lines.Length - 1))
						validLine += " ";

					text += eol.Replace(validLine, " ");
				}

				text = text.Trim();
				// Text already starting with "<p>" is not wrapped again.
				if (!text.StartsWith("<p>"))
					text = @"<p>" + text + @"</p>";

				Parser parser = new Parser();
				Node root = parser.Parse(text);
				// Keeps only the inner HTML of the first parsed node, dropping the wrapping <p>
				// element.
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

					// Positions the reader on the first content node before ToInline reads from
					// it.
					xmlReader.MoveToContent();
					Inline[] children = this.ToInline(xmlReader, prop, 0);

					// Restores the trailing space: it is appended to the last inline when that is
					// a Run, or added as a new " " Run otherwise; nothing is added when there are
					// no inlines.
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

        /// <summary>
        /// Builds a table from the node's TableColumn and TableRowGroup children; children of any
        /// other kind are ignored. Columns, and rows within each group, alternate between base and
        /// alternate settings by index parity.
        /// </summary>
        private Table BlockToTable(DocumentNode workNode)
        {
			NumberingHelper.DoEvents(this.UiDispatcher);

            Dictionary<string, bool> cache = new Dictionary<string, bool>();
            RowSettings tProp = null;
            RowSettings tbProp = null;

            Table table = new Table();
	        table.Tag = workNode;
	        workNode.Host = table;

            TableSettings tMgmtProp = null; 
            if (workNode.Item.Properties != null)
            {
                tMgmtProp = workNode.Item.Properties as TableSettings;
                tMgmtProp.ApplyTo(table, cache);
                tProp = tMgmtProp.RowSettings;
                tbProp = tMgmtProp.AlterRowSettings;
            }

            // The Count() check runs the query once, and the foreach runs it again.
            IEnumerable<DocumentNode> bNodes = ( from d in workNode.Children where d.NodeType.Kind == NodeKind2.TableColumn select d );
                
            if (bNodes.Count() > 0)
            {
                int rCount = 0;
                foreach (DocumentNode n in bNodes)
                {
                    TableColumn tc = new TableColumn();
                    tc.Tag = n;
                    n.Host = tc;
                    cache = new Dictionary<string, bool>();
                    if (n.Item.Properties != null)
                        (n.Item.Properties as ColumnSettings).ApplyTo(tc, cache);

                    if (tMgmtProp != null)
                    {
                        // With no alternate column settings every column gets ColumnSettings;
                        // otherwise even column indexes get ColumnSettings and odd ones get
                        // AlterColumnSettings.
                        if (tMgmtProp.AlterColumnSettings == null || (rCount % 2) == 0)
                        {
                            if (tMgmtProp.ColumnSettings != null)
                                tMgmtProp.ColumnSettings.ApplyTo(tc, cache);
                        }
                        else
                            tMgmtProp.AlterColumnSettings.ApplyTo(tc, cache);
                    }
                    table.Columns.Add(tc);
                    rCount++;
                }
            }

            bNodes = ( from d in workNode.Children where d.NodeType.Kind == NodeKind2.TableRowGroup select d );

            if (bNodes.Count() > 0)
            {
                foreach (DocumentNode n1 in bNodes)
                {
                    // The row counter restarts in every group, so the first row of each group
                    // counts as even.
                    int rCount = 0;
                    TableRowGroup trg = new TableRowGroup();
                    trg.Tag = n1;
                    n1.Host = trg;

                    RowSettings baseRow = null;
                    RowSettings altRow = null;
                    if (n1.Item.Properties != null)
                    {
                        cache = new Dictionary<string, bool>();
                        TableSettings tbBodProp = n1.Item.Properties as TableSettings;
                        tbBodProp.ApplyTo(trg, cache);
                        baseRow = tbBodProp.RowSettings;
                        altRow = tbBodProp.AlterRowSettings;
                        if (altRow != null)
                            rCount = 0;
                    }

                    foreach (DocumentNode n2 in n1.Children)
                    {
                        TableRow row = new TableRow();
                        row.Tag = n2;
                        n2.Host = row;
                        cache = new Dictionary<string, bool>();
                        if (n2.Item.Properties != null)
                            (n2.Item.Properties as RowSettings).ApplyTo(row, cache);

                        // Group-level striping: a row gets its own settings first, then the
                        // group's base or alternate row settings by the parity of its index in the
                        // group.
                        if (altRow == null || (rCount % 2) == 0)
                        {
                            if (baseRow != null)
                                baseRow.ApplyTo(row, cache);
                        }
                        else
                            altRow.ApplyTo(row, cache);

                        // Table-level striping is then applied to the same row with the same
                        // parity and cache, so for row index 1 the alternates from both group and
                        // table are applied when present.
                        if (tbProp == null || (rCount % 2) == 0)
                        {
                            if (tProp != null)
                                tProp.ApplyTo(row, cache);
                        }
                        else
                            tbProp.ApplyTo(row, cache);

                        // Every child of a row becomes a cell, whatever its kind.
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

        /// <summary>
        /// A cell applies its own settings, then each setting returned by CreateParagraphProperty
        /// in order, then holds its children's blocks.
        /// </summary>
        private TableCell ToTableCell(DocumentNode workNode)
        {
			NumberingHelper.DoEvents(this.UiDispatcher);

            TableCell cell = new TableCell();
            cell.Tag = workNode;
            workNode.Host = cell;

            Dictionary<string, bool> cache = new Dictionary<string, bool>();
            if (workNode.Item.Properties != null)
                (workNode.Item.Properties as TableCellSettings).ApplyTo(cell, cache);

            List<TableCellSettings> tableCellSettings = this.CreateParagraphProperty(workNode);
            foreach (var prop in tableCellSettings)
                prop.ApplyTo(cell, cache);

            foreach (var node in workNode.Children)
            {
                Block blk = this.ToBlock(node);
                if (blk != null)
                    cell.Blocks.Add(blk);
            }
            return cell;
        }

        /// <summary>
        /// Returns null when ViewModel is null. Otherwise it builds an Image, or the control named
        /// by the "media" prefix, and sets its source from a local content path or an external file
        /// URI.
        /// </summary>
        private UIElement CreateImage(List<XNameSpace> controlList, ContentItem wBook)
        {
			// The prefix match ignores case; SingleOrDefault throws if more than one entry has the
			// prefix "media".
			XNameSpace imageNamespace = ( from d in controlList where d.Prefix.ToLower() == "media" select d).SingleOrDefault();

			UIElement uiElement = null;

			if (this.ViewModel != null)
			{
				if (imageNamespace == null)
					uiElement = new Image();
				else
					uiElement = Activator.CreateInstance(
						imageNamespace.Location, imageNamespace.NameSpaceUri + "." + 
						(String.IsNullOrEmpty(imageNamespace.TypeName) ? "_1936378360" : imageNamespace.TypeName)
					).Unwrap() as UIElement;

				// A local item resolves LocalPath + "/" + content name against
				// ViewModel.ResourceBaseUri through ImageValueConverter.
				if (!wBook.Item.IsExternal)
				{
					string dir = wBook.Item.LocalPath;
					string contentName = wBook.Item.Content.Name;

					// The property lookup is cached in a static field, so it happens once per
					// process; a null result is not cached and is looked up again on the next
					// call.
					if (_localRootProperty == null)
						_localRootProperty = this.ViewModel.GetType().GetProperty("ResourceBaseUri");

					if (_localRootProperty != null)
					{
						string root = _localRootProperty.GetValue(this.ViewModel, null) as string;

						ImageValueConverter converter = new ImageValueConverter();
						ImageSource source = converter.Convert(root, typeof(ImageSource), dir + "/" + contentName, null) as ImageSource;

						// A plain Image gets its source between BeginInit and EndInit; a custom
						// control must expose a writable Source property that is set by
						// reflection.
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
					// External items resolve against ViewModel.ImagesUri.
					if (_externalRootProperty == null)
						_externalRootProperty = this.ViewModel.GetType().GetProperty("ImagesUri");

					if (_externalRootProperty != null)
					{
						string root = _externalRootProperty.GetValue(this.ViewModel, null) as string;
						bool isValid = false;
						Uri exSourceUri = null;
						// isValid becomes true only for a file URI whose file exists, so an empty
						// SourceUri, a missing file or a non-file URI leaves the element without a
						// source.
						if (!string.IsNullOrEmpty(wBook.Item.SourceUri))
						{
							string source = Uri.EscapeDataString(wBook.Item.SourceUri);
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

        /// <summary>
        /// Returns null when ViewModel is null or has no AudiosUri property; otherwise it resolves
        /// the item's SourceUri against AudiosUri and, unless it is a file URI whose file does not
        /// exist, creates the "media" control and sets its SourceUri.
        /// </summary>
        private UIElement CreateAudio(List<XNameSpace> controlList, ContentItem wBook)
        {
			UIElement uiElement = null;

			if (this.ViewModel != null)
			{
				if (_audioRootProperty == null)
					_audioRootProperty = this.ViewModel.GetType().GetProperty("AudiosUri");

				if (_audioRootProperty != null)
				{
					XNameSpace mediaInfo = (from d in controlList where d.Prefix.ToLower() == "conv" || d.Prefix.ToLower() == "linkconv" select d).Take(1).SingleOrDefault();
					// The "media" entry names the control type to create; without TypeName a fixed
					// type name in that namespace is used.
					XNameSpace controlInfo = ( from d in controlList where d.Prefix.ToLower() == "media" select d).SingleOrDefault();

					// The source is escaped first, and any single quote still present is replaced
					// by the marker "_squote_" before conversion.
					string sourceString = Uri.EscapeDataString(wBook.Item.SourceUri);
					if (sourceString.Contains('\''))
						sourceString = sourceString.Replace("'", "_squote_");

					string root = _audioRootProperty.GetValue(this.ViewModel, null) as string;

					MediaUriConverter converter = new MediaUriConverter();
					Uri uri = converter.Convert(root, typeof(ImageSource), sourceString, null) as Uri;
					// Only missing local files are rejected here; a non-file URI is passed to the
					// control without a check.
					if (uri.IsFile && !File.Exists(uri.LocalPath))
						System.Diagnostics.Debug.WriteLine(string.Format("The media file corresponding to {0} is not found ... ", uri));
					else
					{
						uiElement = Activator.CreateInstance(
							controlInfo.Location, controlInfo.NameSpaceUri + "." +
							(String.IsNullOrEmpty(controlInfo.TypeName) ? "_1936378360" : controlInfo.TypeName)
						).Unwrap() as UIElement;

						PropertyInfo pSourceUri = uiElement.GetType().GetProperty("SourceUri");
						pSourceUri.SetValue(uiElement, uri, null);
                    }
                }
            }
            return uiElement;
        }

        /// <summary>
        /// Same steps as CreateAudio, but the root comes from the ViewModel's VideosUri property.
        /// </summary>
        private UIElement CreateVideo(List<XNameSpace> controlList, ContentItem wBook)
        {
			UIElement uiElement = null;

			if (this.ViewModel != null)
			{
				if (_videoRootProperty == null)
					_videoRootProperty = this.ViewModel.GetType().GetProperty("VideosUri");

				if (_videoRootProperty != null)
				{
					XNameSpace mediaInfo = (from d in controlList where d.Prefix.ToLower() == "conv" || d.Prefix.ToLower() == "linkconv" select d).Take(1).SingleOrDefault();
					XNameSpace controlInfo = (from d in controlList where d.Prefix.ToLower() == "media" select d).SingleOrDefault();

					string sourceString = Uri.EscapeDataString(wBook.Item.SourceUri);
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
							controlInfo.Location, controlInfo.NameSpaceUri + "." +
							(String.IsNullOrEmpty(controlInfo.TypeName) ? "_1936378360" : controlInfo.TypeName)
						).Unwrap() as UIElement;

						PropertyInfo pSourceUri = uiElement.GetType().GetProperty("SourceUri");
						pSourceUri.SetValue(uiElement, uri, null);
					}
				}
			}
            return uiElement;
        }

		/// <summary>
		/// Builds one text block for the whole InnerException chain, with four lines per exception:
		/// type name, message, source and stack trace.
		/// </summary>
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
		/// <summary>
		/// Static caches of the reflected ViewModel properties, shared by every generator, so the
		/// lookup made on the first ViewModel type seen is reused for later ones.
		/// </summary>
		private static PropertyInfo _localRootProperty = null;
		private static PropertyInfo _externalRootProperty = null;
		private static PropertyInfo _audioRootProperty = null;
		private static PropertyInfo _videoRootProperty = null;
		#endregion
	}
}
