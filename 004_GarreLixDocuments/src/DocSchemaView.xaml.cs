/*
 * Shows a documentation browser built from three linked parts: a tree of DocumentNode objects, a
 * FlowDocument reader filled by BlockGenerator, and a Lucene full-text search over per-culture
 * index folders. A selection from the tree, a hyperlink or a search result reaches
 * RenderSelectedNode, which recreates the annotation service and regenerates the page. Search
 * fills queryTerms and foundRanges, and a short background timer later reapplies those highlights
 * once the rendered elements exist. Choosing a culture relocalizes the nodes, reloads the searcher
 * and re-sorts the culture list, with suppressCultureSelect keeping the combo updates from
 * re-entering the handler.
 */
#pragma warning disable 1591

namespace GarreLix.Documents {
    using GarreLix.Documents;
    using GarreLix.Documents.Controls;
    using GarreLix.Documents.Generators;
    using GarreLix.Documents.Models;
    using GarreLix.Documents.Properties;
    using GarreLix.UIControls;
    using GarreLix.Code.Globalization;
    using Lucene.Net.Analysis;
    using Lucene.Net.Analysis.Standard;
    using Lucene.Net.Documents;
    using Lucene.Net.Index;
    using Lucene.Net.Search;
    using Lucene.Net.QueryParsers.Classic;
    using Lucene.Net.Analysis.TokenAttributes;
    using LuceneVersion = Lucene.Net.Util.LuceneVersion;
    using FSDirectory = Lucene.Net.Store.FSDirectory;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Printing;
    using System.Threading;
    using System.Windows;
    using System.Windows.Annotations;
    using System.Windows.Annotations.Storage;
    using System.Windows.Automation.Peers;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Navigation;
    using System.Windows.Threading;
    using System.Windows.Xps;
    
    public partial class DocSchemaView: UserControl {
        public string Title {
            get {
                return Properties.Resources.TitleDocSchemaView;
            }
        }

        private ObservableCollection<DocumentNode> rootNodes = null;
        public ObservableCollection<DocumentNode> RootNodes {
            get { return rootNodes; }
            // The field is stored before rebinding, and the same collection feeds both docTree and
            // cultureList; OnJumpHref later reads this field to put the roots back after showing a
            // node's children.
            set { 
                rootNodes = value;
                try {
                    docTree.BeginInit();
                    docTree.ItemsSource = value;
                    docTree.EndInit();

                    cultureList.ItemsSource = rootNodes; 
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Write-only; the owner goes to the one generator that does all on-screen and printed
        /// rendering.
        /// </summary>
        public DependencyObject GeneratorOwner {
            set { generator.GeneratorOwner = value; }
        }
        /// <summary>
        /// Write-only; the next selection render replaces whatever document is set here.
        /// </summary>
        public FlowDocument Doc {
            set { docReader.Document = value; }
        }

        /// <summary>
        /// Set by SetCulInfo and OnSdkVersionSelect; when it is set before LoadSdkInfo runs, that
        /// culture is preferred over the thread's UI culture.
        /// </summary>
        public CultureItem selectedCulture = null;
        private List<CultureEntry> savedCultures = null;
        public List<CultureEntry> SavedCultures {
            // Until LoadSdkInfo has built cultureItems, this returns the stored list; after that
            // it builds a new list from the live items on every call, so a later assignment is not
            // returned. For example, an item named de-DE last used at tick T yields an entry with
            // Code "de-DE" and __2089201813 = T.
            get {
                if (cultureItems == null)
                    return savedCultures;

                List<CultureEntry> si = new List<CultureEntry>();
                CultureEntry ti;
                foreach (CultureItem s in cultureItems) {
                    ti = new CultureEntry();
                    ti.Code = s.CulInfo.Name;
                    ti.__2089201813 = s.LastOperTime.Ticks;
                    si.Add(ti);
                }
                return si;
            }
            set { savedCultures = value; }
        }

        public string DataFolder {
            get {
                return DocumentStore.AppDirectory;
            }

        }

        /// <summary>
        /// Backs the XmlStreamStore in memory only; it is created in CreateAnnotationService and
        /// closed in DoneWorkingWithAnnotationService, so highlights last only until the next
        /// render.
        /// </summary>
        private Stream annotationStream;

        /// <summary>
        /// Stays null until LoadSdkInfo runs; SavedCultures uses that null to pick which list to
        /// return.
        /// </summary>
        private ObservableCollection<CultureItem> cultureItems = null;

        /// <summary>
        /// UpdateSearcher sets these three together; a null queryParser is how OnSearch knows no
        /// index exists for the chosen culture.
        /// </summary>
        private IndexReader indexReader = null;
        private IndexSearcher indexSearcher = null;
        private QueryParser queryParser = null;
        private ObservableCollection<SearchResultItem> searchResults = new ObservableCollection<SearchResultItem>();
        /// <summary>
        /// Each request creates a new timer, but the handler is cached so the tick method can
        /// detach exactly the delegate it was given.
        /// </summary>
        private EventHandler navigateHandler = null;
        private DispatcherTimer navigateTimer = null;
        private EventHandler refreshCultureHandler = null;
        private DispatcherTimer refreshCultureTimer = null;
        /// <summary>
        /// Node waiting to be scrolled into view once the background timer fires after a render.
        /// </summary>
        private DocumentNode pendingNode = null;
        /// <summary>
        /// Raised while OnJumpHref swaps docTree's ItemsSource, so selection events raised by the
        /// rebinding do not re-render the document.
        /// </summary>
        private bool suppressTreeUpdate = false;
        private BlockGenerator generator = new BlockGenerator();
        /// <summary>
        /// Brush passed as the highlight color to CreateHighlightCommand for every search match.
        /// </summary>
        private SolidColorBrush highlightBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#77FFFF00"));

        private DocumentNode currentNode = null;
        private Brush documentBackground = null;

        #region search
        /// <summary>
        /// Last node handed to UpdateCatalogNode; a culture switch regenerates this node in the new
        /// language.
        /// </summary>
        private DocumentNode renderedNode = null;
        /// <summary>
        /// Raised while code sets cultureCombo.SelectedIndex so OnSdkVersionSelect returns early
        /// and does not relocalize.
        /// </summary>
        private bool suppressCultureSelect = false;
        /// <summary>
        /// Maps each search-hit node to the run offsets of its matched tokens; a key with an empty
        /// list still marks the node as a hit.
        /// </summary>
        private Dictionary<DocumentNode, List<Tuple<Run, int, int>>> foundRanges = null;

        /// <summary>
        /// Holds each Term from the last parsed query as both key and value; HighlightSentence
        /// walks it to find the words to mark.
        /// </summary>
        private Hashtable queryTerms = null;
        #endregion

        /// <summary>
        /// In design mode the hyperlink hook and index loading are skipped, but the status text is
        /// still set.
        /// </summary>
        public DocSchemaView() {
            InitializeComponent();
            // Insert code required on object creation below this point.

            if (!DesignerProperties.GetIsInDesignMode(this)) {
                // Registered on the control itself, so RequestNavigate bubbling up from any
                // hyperlink inside the reader arrives here.
                this.AddHandler(Hyperlink.RequestNavigateEvent, new RequestNavigateEventHandler(OnNavigationRequest));


                resultList.ItemsSource = searchResults;

                // initialize search
                UpdateSearcher(Thread.CurrentThread.CurrentUICulture.Name);
            }

            statusText.Text = Properties.Resources.MsgStatus;
        }

        /// <summary>
        /// Looks under DataFolder\Indices for a folder named after the normalized culture, then for
        /// one named after its language part. For "de-DE" it tries Indices\de-DE and then
        /// Indices\de; a neutral name such as "fr" has no dash, so only Indices\fr is tried.
        /// </summary>
        private void UpdateSearcher(string culture) {
            string sParent = DataFolder + "\\Indices\\";
            string sCulName = VersionCulInfo(new CultureInfo(culture)).Name;
            string sLanguage = null;
            int t = sCulName.IndexOf('-');
            if (t != -1)
                sLanguage = sCulName.Substring(0, t);
            string sAddataIndex = sLanguage == null ? null : (sParent + sLanguage);

            sParent += sCulName;

            if (Directory.Exists(sParent)) {
                // 如果索引存在，加载
                indexReader = DirectoryReader.Open(FSDirectory.Open(sParent));
                indexSearcher = new IndexSearcher(indexReader);
                // Queries search the "content" field with a StandardAnalyzer; the field name has
                // to match what the index was built with.
                queryParser = new QueryParser(LuceneVersion.LUCENE_48, "content", new StandardAnalyzer(LuceneVersion.LUCENE_48));
            }
            else if (sAddataIndex!=null && Directory.Exists(sAddataIndex)) {
                indexReader = DirectoryReader.Open(FSDirectory.Open(sAddataIndex));
                indexSearcher = new IndexSearcher(indexReader);
                queryParser = new QueryParser(LuceneVersion.LUCENE_48, "content", new StandardAnalyzer(LuceneVersion.LUCENE_48));
            }
            else {
                // When neither folder exists, a loaded searcher is dropped; leaving queryParser
                // null is what disables searching for this culture.
                if (queryParser!=null) {
                    indexReader.Dispose();
                    indexSearcher = null;
                    queryParser = null;
                }
            }
        }

        /// <summary>
        /// Resolves the id against the current page; false means nothing matched, which leaves a
        /// link's navigation unhandled.
        /// </summary>
        public bool SelectNodeByPath(string resId) {
            DocumentNode cnTarget = DocumentStore.CurrentPage.FindById(resId);
            if (cnTarget != null) {
                OnSelectedItemChanged(cnTarget);
                return true;
            }
            else
                return false;
        }

        private void OnLoaded(object sender, RoutedEventArgs e) {
            if (!DesignerProperties.GetIsInDesignMode(this))
                LoadSdkInfo();
        }

        /// <summary>
        /// Builds the culture combo. Without saved cultures it lists every neutral culture, flagged
        /// by whether DataFolder holds a matching subfolder, and adds specific cultures only when
        /// such a folder exists. With saved cultures it lists just those, restoring their last-use
        /// times, then sorts and selects one.
        /// </summary>
        private void LoadSdkInfo() {

#region 列出所有资源语言
            List<CultureItem> lsInfo = new List<CultureItem>();
            string[] sDirs = Directory.GetDirectories(DataFolder);
            // On a first load cultureItems is still null, so the getter returns the list assigned
            // from outside rather than one built from items.
            if (SavedCultures == null || SavedCultures.Count == 0) {
                
                CultureInfo[] coCultures = CultureInfo.GetCultures(CultureTypes.NeutralCultures);
                lsInfo = new List<CultureItem>();
                foreach (CultureInfo coCul in coCultures) {
                    // The culture with LCID 127 is left out of the neutral list.
                    if (coCul.LCID == 127) continue;
                    CultureInfo culture = coCul;
                    CultureItem s = new CultureItem(coCul);
                    // Matching is by folder suffix, so a folder ending "\de" flags the neutral
                    // culture de, while a folder "\de-DE" does not.
                    s.HasSdkInfo = sDirs.Where(d => d.EndsWith("\\" + culture.Name)).Count() > 0;
                    lsInfo.Add(s);
                }

                coCultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures);
                foreach (CultureInfo cc in coCultures) {
                    CultureInfo culture = cc;
                    if (sDirs.Where(d => d.EndsWith("\\" + culture.Name)).Count() > 0) {
                        // 查找是否已经被加入到列表
                        if (lsInfo.Where(d => d.CulInfo.Name == culture.Name).Count() == 0) {
                            CultureItem s = new CultureItem(culture);
                            s.HasSdkInfo = true;
                            lsInfo.Add(s);
                        }
                    }
                }
            }
            else {
                foreach (CultureEntry si in SavedCultures) {
                    CultureItem sci = new CultureItem(new CultureInfo(si.Code));
                    CultureItem s = sci;
                    s.HasSdkInfo = sDirs.Where(d => d.EndsWith("\\" + s.CulInfo.Name)).Count() > 0;
                    s.LastOperTime = new DateTime(si.__2089201813);
                    lsInfo.Add(s);
                }

            }

            cultureItems = new ObservableCollection<CultureItem>();
            // Cultures with data come first, then the most recently used, then by display name; of
            // two cultures with data used yesterday and today, today's is listed first.
            foreach (CultureItem s in lsInfo.OrderByDescending(d => d.HasSdkInfo).ThenByDescending(d => d.LastOperTime).ThenBy(d=>d.DisplayName)) {
                cultureItems.Add(s);
            }

            cultureCombo.ItemsSource = cultureItems;
#endregion

            if (selectedCulture!=null)
                SetCulInfo(selectedCulture.CulInfo.Name);
            else {
                CultureInfo cul = VersionCulInfo(Thread.CurrentThread.CurrentUICulture);
                SetCulInfo(cul.Name);
            }
        }

        /// <summary>
        /// Linear search by name; if nothing matches, selectedCulture and the combo stay as they
        /// were.
        /// </summary>
        private void SetCulInfo(string name) {
            int pos = -1;
            for(int i=0;i<cultureItems.Count;i++)
                if (cultureItems[i].CulInfo.Name == name) {
                    selectedCulture = cultureItems[i];
                    pos = i;
                    break;
                }

            if (pos != -1) {
                // With suppression on, the combo change only sets the thread cultures here, with
                // no relocalizing and no searcher reload.
                suppressCultureSelect = true;
                cultureCombo.SelectedIndex = pos;
                UpdateResourceCulInfo(selectedCulture.CulInfo);
                suppressCultureSelect = false;
            }
        }

        private void OnUnloaded(object sender, RoutedEventArgs e) {
        }

        private void OnNavigationRequest(object sender, RequestNavigateEventArgs e) {
            try {
                // URIs whose host is "local" are internal node ids: the path "/abc/" is trimmed to
                // "abc" and looked up. Any other link counts as handled only when its path is
                // empty.
                if (!string.IsNullOrEmpty(e.Uri.AbsolutePath) && e.Uri.Host == "local") {
                    string acSel = e.Uri.AbsolutePath.Trim(new char[] { '/' });
                    e.Handled = SelectNodeByPath(acSel);
                }
                else
                    e.Handled = string.IsNullOrEmpty(e.Uri.AbsolutePath);
            }
            catch (Exception ex) {
                // Errors from the lookup or from rendering the target are shown to the user
                // instead of propagating out of the event.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Records the requested node, climbs to the enclosing page unless the node is an overload
        /// or setter, renders that page, then schedules a scroll after 0.2 seconds at background
        /// priority so the generated Host elements exist first.
        /// </summary>
        private void OnSelectedItemChanged(DocumentNode s) {
            currentNode = s;

            DocumentNode target = s;
            if (target.NodeType.Kind != NodeKind2.MethodOverload && target.NodeType.Kind != NodeKind2.PropertySetter) {
                // Relies on the NodeKind2 ordering: any kind greater than Page is treated as
                // content nested inside a page.
                while (target.NodeType.Kind > NodeKind2.Page) {
                    target = target.Parent;
                }
            }

            target.ExpandAncestors();
            target.IsSelected = true;
            UpdateCatalogNode(target, false);

            pendingNode = target;
            if (navigateHandler == null) navigateHandler = new EventHandler(OnNavigateToSignatures);

            navigateTimer = new DispatcherTimer(DispatcherPriority.Background);
            navigateTimer.Tick += navigateHandler;
            navigateTimer.Interval = TimeSpan.FromSeconds(0.2);
            navigateTimer.Start();
        }

        /// <summary>
        /// Scrolls the pending node's element into view, then reapplies highlights to the current
        /// node's linked items, using queryTerms and any ranges stored by the last search. Host is
        /// then cleared, so a later pick of this node from the search results re-renders instead of
        /// scrolling to a stale element.
        /// </summary>
        private void OnNavigateToSignatures(object sender, EventArgs e) {
            if (pendingNode != null && pendingNode.Host!=null) {
                pendingNode.Host.BringIntoView();

                if (currentNode.Links != null) {
                    int count = 0;
                    foreach (ContentItem sri in currentNode.Links) {
                        HighlightSentence(sri.FallbackWrap, ref count);
                        if (foundRanges != null && foundRanges.ContainsKey(sri.FallbackWrap))
                            HighlightFoundRange(sri.FallbackWrap);
                    }
                }

                pendingNode.Host = null;
                pendingNode = null;
            }
            // Detaching and stopping here makes each scheduled timer fire once.
            navigateTimer.Tick -= navigateHandler;
            navigateTimer.Stop();
        }

        /// <summary>
        /// A service is created only when none is attached to docReader; its store lives in the
        /// in-memory annotationStream.
        /// </summary>
        private void CreateAnnotationService() {
            AnnotationService service = AnnotationService.GetService(docReader);
            if (service == null) {
                service = new AnnotationService(docReader);
                annotationStream = new MemoryStream();
                AnnotationStore store = new XmlStreamStore(annotationStream);
                service.Enable(store);
            }
        }

        /// <summary>
        /// Flushes and disables the attached service and closes its stream; RenderSelectedNode
        /// calls this before CreateAnnotationService so a fresh service is enabled for each new
        /// document.
        /// </summary>
        private void DoneWorkingWithAnnotationService() {
            AnnotationService service = AnnotationService.GetService(docReader);
            if (service != null) {
                service.Store.Flush();
                service.Disable();
                annotationStream.Close();
            }
        }

        #region output document
        /// <summary>
        /// Tree selections render as user choices; a null NewValue clears the path list.
        /// </summary>
        private void OnSelectedItemChanged(
         object sender,
         RoutedPropertyChangedEventArgs<object> e) {
            UpdateCatalogNode(e.NewValue as DocumentNode, true);
        }

        /// <summary>
        /// Handles two sources. A SelectionCommandParameter from the dropdown renders its first
        /// added item, only for pure additions with nothing removed, and closes the popup. A
        /// hyperlink in the document with a node DataContext renders it and shows its children as
        /// the tree root; one without restores the root nodes.
        /// </summary>
        private void OnJumpHref(object sender, ExecutedRoutedEventArgs e) {

            DocumentNode cgTarget = null;
            if (e.Parameter is SelectionCommandParameter) {
                SelectionCommandParameter tvc = e.Parameter as SelectionCommandParameter;
                if (tvc.SelectionArgs.RemovedItems == null || tvc.SelectionArgs.RemovedItems.Count == 0) {
                    cgTarget = tvc.SelectionArgs.AddedItems != null && tvc.SelectionArgs.AddedItems.Count > 0 ? tvc.SelectionArgs.AddedItems[0] as DocumentNode : null;
                    UpdateCatalogNode(cgTarget, true);
                    if (cgTarget != null) cgTarget.IsSelected = true;

                    dropdownPopup.IsOpen = false;
                }
            }
            // 如果在inline doc，则调转到指定树节点
            else if (e.OriginalSource is System.Windows.Documents.Hyperlink) {
                if ((e.OriginalSource as System.Windows.Documents.Hyperlink).DataContext != null) {
                    cgTarget = (e.OriginalSource as System.Windows.Documents.Hyperlink).DataContext as DocumentNode;
                    UpdateCatalogNode(cgTarget, true);
                    if (cgTarget != null) cgTarget.IsSelected = true;

                    suppressTreeUpdate = true;
                    docTree.BeginInit();
                    docTree.ItemsSource = cgTarget.Children;
                    docTree.EndInit();
                    suppressTreeUpdate = false;
                }
                else {
                    suppressTreeUpdate = true;
                    docTree.BeginInit();
                    docTree.ItemsSource = rootNodes;
                    docTree.EndInit();
                    suppressTreeUpdate = false;
                }
            }
        }

        private void CanJumpHref(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = true;
        }

        /// <summary>
        /// Does nothing while the tree is being rebound; otherwise it records the node for later
        /// re-rendering, and a null node just clears the path list.
        /// </summary>
        private void UpdateCatalogNode(DocumentNode node, bool bIsUserSel) {
            if (!suppressTreeUpdate) {
                renderedNode = node;

                if (node == null)
                    pathList.ItemsSource = null;
                else {
                    RenderSelectedNode(node, bIsUserSel);
                }
            }
        }

        /// <summary>
        /// Resets annotations and shows the node's path, then generates a new FlowDocument whose
        /// background comes from the generator. Document-kind nodes pass true as the generator's
        /// second argument. If generation throws, the node is refreshed and generated once more; a
        /// second failure propagates.
        /// </summary>
        private void RenderSelectedNode(DocumentNode node, bool bIsUserSel) {
            currentNode = node;
            DoneWorkingWithAnnotationService();
            CreateAnnotationService();

            pathList.ItemsSource = node.Path;
            // For None or Undefined kinds the previous document stays on screen, though its
            // annotations have been reset.
            if (!(node.NodeType.Kind == NodeKind2.None || node.NodeType.Kind == NodeKind2.Undefined)) {
                Block block;
                try {
                    block = generator.Generate(node, node.NodeType.Kind == NodeKind2.Document, bIsUserSel, out documentBackground);
                }
                catch {
                    node.Refresh();
                    block = generator.Generate(node, node.NodeType.Kind == NodeKind2.Document, bIsUserSel, out documentBackground);
                }

                docReader.Document = new FlowDocument();
                docReader.Document.Background = documentBackground;
                docReader.Document.Blocks.Add(block);
            }
        }

        /// <summary>
        /// Offsets are counted from the run's ContentStart, as HighlightSentence stored them;
        /// ranges whose start has no valid layout yet are skipped, and each other range is selected
        /// and highlighted.
        /// </summary>
        private void HighlightFoundRange(DocumentNode node) {
            List<Tuple<Run, int, int>> lsResult = foundRanges[node];
            foreach (Tuple<Run, int, int> m in lsResult) {
                TextPointer tpStart=m.Item1.ContentStart.GetPositionAtOffset(m.Item2);
                if (tpStart.HasValidLayout) {
                    TextPointer tpEnd = m.Item1.ContentStart.GetPositionAtOffset(m.Item3);
                    try{
                        docReader.Selection.Select(tpStart, tpEnd);
                        if (AnnotationService.CreateHighlightCommand.CanExecute(highlightBrush, docReader))
                            AnnotationService.CreateHighlightCommand.Execute(highlightBrush, docReader);
                    }
                    catch { }
                }
            }
        }
        #endregion

        /// <summary>
        /// Does nothing until the document build completes, and refuses with a message when no
        /// index exists for the culture. A blank query skips the search but still marks the event
        /// handled and switches the tab.
        /// </summary>
        private void OnSearch(object sender, RoutedEventArgs e) {
            if (!DocumentStore.BuildCompleted)
                return;

            if (queryParser == null) {
                MessageBox.Show(string.Format(Properties.Resources.MsgDocSearchDeny, selectedCulture==null ? "Null" : selectedCulture.DisplayName));
                return;
            }

            if(!string.IsNullOrEmpty(searchBox.Text.Trim())) {

                searchResults.Clear();
                Query qo;
                try {
                    qo = queryParser.Parse(searchBox.Text);
                }
                catch (ParseException ex) {
                    MessageBox.Show(ex.Message);
                    return;
                }
                queryTerms = new Hashtable();
                HashSet<Term> terms = new HashSet<Term>();
                // Terms come from the rewritten query: a wildcard, fuzzy or range query such as
                // "ab*" holds none of its own, and asking it for them throws.
                indexSearcher.Rewrite(qo).ExtractTerms(terms);
                foreach (Term term in terms)
                    queryTerms[term] = term;

                // Every hit, as the old Hits collection gave them.
                ScoreDoc[] hits = indexSearcher.Search(qo, Math.Max(1, indexReader.MaxDoc)).ScoreDocs;
                List<SearchResultItem> lsRes = new List<SearchResultItem>();
                int count = 0;

                foundRanges = new Dictionary<DocumentNode, List<Tuple<Run, int, int>>>();
                for (int cou = 0; cou < hits.Length ; cou++) {
                    // The stored "resid" field links a hit back to its owners; each owner becomes
                    // a result, so one node hit by several documents is listed once per hit but
                    // highlighted only the first time.
                    string strResId = indexSearcher.Doc(hits[cou].Doc).Get("resid");
                    List<DocumentNode> lsNode = DocumentStore.CurrentPage.FindOwnersOfKey(strResId);
                    if (lsNode != null) {
                        foreach (DocumentNode cn in lsNode) {
                            SearchResultItem ri = new SearchResultItem();
                            ri.Result = cn;
                            ri.Score = hits[cou].Score;
                            lsRes.Add(ri);

                            List<Tuple<Run, int, int>> lri = new List<Tuple<Run, int, int>>();
                            if (!foundRanges.ContainsKey(ri.Result)) {
                                foundRanges.Add(ri.Result, lri);
                                HighlightSentence(cn, ref count);
                            }
                        }
                    }
                }

                // OrderByDescending is stable, so results with equal scores keep their hit order.
                foreach (SearchResultItem ri in lsRes.OrderByDescending(d=>d.Score)) {
                    searchResults.Add(ri);
                }

                // The zoom goes in and straight back out, leaving its level unchanged; this runs
                // only when at least one highlight was created.
                if (count > 0) {
                    docReader.IncreaseZoom();
                    docReader.DecreaseZoom();
                }
            }

            // Args are null when the Enter key handler calls this method.
            if (e != null)
                e.Handled = true;

            if (resultTabs.SelectedIndex != 1)
                resultTabs.SelectedIndex = 1;
        }

        /// <summary>
        /// Only acts on nodes shown by a loaded Run. For each query term found in the run text, it
        /// tokenizes the text, compares tokens case-insensitively, stores each match's offsets and
        /// highlights it. For "Open the file" and the term "file", the tokens span 0-4, 5-8 and
        /// 9-13, so (run, 9, 13) is stored. The result reports the running count, which may include
        /// earlier calls.
        /// </summary>
        private bool HighlightSentence(DocumentNode node, ref int cou) {
            if (node.Host != null && node.Host.IsLoaded && node.Host is Run) {
                List<Tuple<Run, int, int>> lsResult = foundRanges[node];
                Run run = node.Host as Run;
                String text = run.Text;

                foreach (DictionaryEntry di in queryTerms) {
                    // A new tokenizer is made for each term, because a token stream can be read
                    // through only once.
                    StringReader sr = new StringReader(run.Text);
                    StandardTokenizer sti = new StandardTokenizer(LuceneVersion.LUCENE_48, sr);
                    ICharTermAttribute termText = sti.AddAttribute<ICharTermAttribute>();
                    IOffsetAttribute offsets = sti.AddAttribute<IOffsetAttribute>();
                    Term t = di.Value as Term;
                    string strEle = t.Text;
                    // The plain substring check filters first; only runs holding the term text
                    // exactly are tokenized.
                    if (run.Text.Contains(t.Text)) {
                        // 开始亮化
                        sti.Reset();
                        while (sti.IncrementToken()) {
                            if (strEle.ToLower() == termText.ToString().ToLower()) {
                                // 加入范围。注意offset在多次循环中，亮化会在后面的位置
                                lsResult.Add(new Tuple<Run, int, int>(run, offsets.StartOffset, offsets.EndOffset));

                                TextPointer tpRangeStart = run.ContentStart.GetPositionAtOffset(offsets.StartOffset);
                                TextPointer tpRangeEnd = run.ContentStart.GetPositionAtOffset(offsets.EndOffset);

                                docReader.Selection.Select(tpRangeStart, tpRangeEnd);
                                if(AnnotationService.CreateHighlightCommand.CanExecute(highlightBrush, docReader)) {
                                    try{
                                        AnnotationService.CreateHighlightCommand.Execute(highlightBrush, docReader);
                                        cou++;
                                    }
                                    catch { }
                                }
                            }
                        }
                        sti.End();
                    }
                    sti.Dispose();
                }

                return cou>0;
            }

            return false;
        }

        private void OnSearchKeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Return) {
                OnSearch(sender, null);
            }
        }

        /// <summary>
        /// A hit that is already on screen is scrolled to and its stored ranges are reapplied;
        /// otherwise the node is selected and rendered, and the timer callback highlights it
        /// afterward.
        /// </summary>
        private void OnSelectSearch(object sender, SelectionChangedEventArgs e) {
            if (e.AddedItems != null && e.AddedItems.Count > 0) {
                SearchResultItem ri = e.AddedItems[0] as SearchResultItem;
                if (ri != null) {
                    if (ri.Result.Host != null && ri.IsLoaded) {
                        pathList.ItemsSource = ri.Result.Path;
                        ri.Result.Host.BringIntoView();

                        if (foundRanges != null && foundRanges.ContainsKey(ri.Result))
                            HighlightFoundRange(ri.Result);
                    }
                    else {
                        OnSelectedItemChanged(ri.Result);
                    }
                }
            }
        }

        /// <summary>
        /// Folds Chinese culture names, compared in lowercase, into two cultures: "zh-TW" gives
        /// zh-CHT, "zh-CN" gives zh-CHS, any other "zh-" name such as "zh-SG" gives zh-CHS, and
        /// "en-US" is returned unchanged.
        /// </summary>
        private CultureInfo VersionCulInfo(CultureInfo culture) {
            string strCulture = culture.Name.ToLower();
            if (strCulture == "zh" || strCulture == "zh-chs" || strCulture == "zh-hans" || strCulture == "zh-cn") 
                return new CultureInfo("zh-CHS");

            if (strCulture == "zh-cht" || strCulture == "zh-hant" || strCulture == "zh-tw" || strCulture == "zh-hk" || strCulture == "zh-mo") 
                return new CultureInfo("zh-CHT");

            if (strCulture.StartsWith("zh-")) 
                return new CultureInfo("zh-CHS");

            return culture;
        }

        /// <summary>
        /// Both the formatting culture and the UI culture of the thread follow the normalized
        /// choice.
        /// </summary>
        private void UpdateResourceCulInfo(CultureInfo culture) {
            culture = VersionCulInfo(culture);

            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
        }

        /// <summary>
        /// Main culture switch. It finds the style resources for the normalized culture, then for
        /// its parent, then for the active culture's entry, and loads a new resource table when the
        /// UI LCID changes and loading succeeds. It then relocalizes unlocked roots, re-renders,
        /// clears stored hits, stamps the use time, reloads the searcher and schedules a re-sort of
        /// the list.
        /// </summary>
        private void OnSdkVersionSelect(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
            if (suppressCultureSelect)
                return;

            if (e.AddedItems != null && e.AddedItems.Count > 0) {
                CultureItem sdkInfo = e.AddedItems[0] as CultureItem;

                statusText.Text = Properties.Resources.MsgStatus;

                UpdateResourceCulInfo(sdkInfo.CulInfo);
                if (rootNodes!=null) {
                    StyleResources sp;
                    CultureInfo culInfo = VersionCulInfo(sdkInfo.CulInfo);
                    if (!DocumentStore.CurrentSettings.Styles.TryGetValue(culInfo.LCID, out sp)) {
                        // A culture such as de-AT that has no entry of its own tries its parent,
                        // de.
                        culInfo = culInfo.Parent;

                        if (culInfo != null) {
                            if (!DocumentStore.CurrentSettings.Styles.TryGetValue(culInfo.LCID, out sp))
                                sp = DocumentStore.CurrentSettings.Styles[DocumentStore.ActiveCulture.LCID];
                        }
                        else {
                            sp = DocumentStore.CurrentSettings.Styles[DocumentStore.ActiveCulture.LCID];
                        }

                        // When the exact lookup failed, the thread cultures become the parent
                        // culture, which is also what the roots are localized to below.
                        Thread.CurrentThread.CurrentCulture = culInfo;
                        Thread.CurrentThread.CurrentUICulture = culInfo;
                    }

                    // The comparison uses the combo item's own LCID, not the normalized one, and
                    // records it as the new UI LCID.
                    if (DocumentStore.CurrentSettings.UiLCID != sdkInfo.CulInfo.LCID && sp.TryLoad(DocumentStore.IsCompressed)) {
                        DocumentStore.CurrentSettings.ResourceTable = sp.ResourceTable;
                        DocumentStore.CurrentSettings.UiLCID = sdkInfo.CulInfo.LCID;

                        DocumentStore.CurrentPage.Refresh();
                    }

                    foreach (DocumentNode cn in rootNodes) {
                        if (!cn.IsLocked)
                            cn.Localize(culInfo);
                    }

                    // The generator is reset for the node before it is drawn again in the new
                    // culture.
                    if (renderedNode != null) {
                        generator.Reset(renderedNode);
                        RenderSelectedNode(renderedNode, false);
                    }
                }

                // Stored ranges are cleared, but the search results list keeps its items.
                if (foundRanges != null)
                    foundRanges.Clear();

                sdkInfo.LastOperTime = System.DateTime.Now;
                selectedCulture = sdkInfo;

                UpdateSearcher(sdkInfo.CulInfo.Name);

                if (refreshCultureHandler == null) refreshCultureHandler = new EventHandler(OnUpdateSdkVersionListBox);

                refreshCultureTimer = new DispatcherTimer(DispatcherPriority.Background);
                refreshCultureTimer.Tick += refreshCultureHandler;
                refreshCultureTimer.Interval = TimeSpan.FromSeconds(0.5);
                refreshCultureTimer.Start();
            }
        }

        /// <summary>
        /// Re-sorts the list so the culture just used moves up, for example to the top of the
        /// cultures with data, rebuilds the collection, and reselects the chosen culture by LCID
        /// with suppression on. The timer is then stopped so this runs once.
        /// </summary>
        private void OnUpdateSdkVersionListBox(object sender, EventArgs e) {
            List<CultureItem> lsSdk = cultureItems.OrderByDescending(d => d.HasSdkInfo).ThenByDescending(d => d.LastOperTime).ThenBy(d=>d.DisplayName).ToList();
            cultureItems.Clear();
            int pos = 0;
            int count=0;
            foreach (CultureItem sdk in lsSdk) {
                if (sdk.CulInfo.LCID == selectedCulture.CulInfo.LCID) pos = count;
                cultureItems.Add(sdk);
                count++;
            }

            suppressCultureSelect = true;
            cultureCombo.SelectedIndex = pos;

            refreshCultureTimer.Tick -= refreshCultureHandler;
            refreshCultureTimer.Stop();
            suppressCultureSelect = false;
        }

        /// <summary>
        /// Opens the reader's own context menu and marks the event handled.
        /// </summary>
        private void OnDocViewContextMenuOpening(object sender, ContextMenuEventArgs e) {
            docReader.ContextMenu.IsOpen = true;
            e.Handled = true;
        }

        private void OnGotoDefinition(object sender, RoutedEventArgs e) {
            GotoDef(false);
        }

        /// <summary>
        /// The command parameter is an int of flags; only for Document nodes does bit 1 ask for
        /// samples, so 3 gives true and 2 gives false.
        /// </summary>
        private void GOSamples(object sender, ExecutedRoutedEventArgs e) {
            int nOption = (int)e.Parameter;
            if (currentNode.NodeType.Kind == NodeKind2.Document)
                GotoDef((nOption & 1) == 1);
            else
                GotoDef(false);
        }

        /// <summary>
        /// Prints the current node: CreateXpsDocumentWriter shows the print dialog and leaves peU
        /// null when it is cancelled. The node is regenerated into a separate FlowDocument, so the
        /// on-screen page stays as it is, and paginated to the media size with a titled wrapper.
        /// </summary>
        private void GotoDef(bool bWithSamples) {
            PrintDocumentImageableArea peU = null;
            XpsDocumentWriter xpsdw = PrintQueue.CreateXpsDocumentWriter(ref peU);
            if (peU != null) {
                FlowDocument fdSnippet = new FlowDocument();

                generator.Reset(currentNode);
                Brush bFdBackground;
                Block bSnippet;
                if (currentNode.NodeType.Kind == NodeKind2.Document)
                    bSnippet = generator.Generate(currentNode, bWithSamples, false, out bFdBackground);
                else
                    bSnippet = generator.Generate(currentNode, false, false, out bFdBackground);

                fdSnippet.Background = bFdBackground;
                fdSnippet.Blocks.Add(bSnippet);

                // An infinite column width gives one column across the whole printable width.
                fdSnippet.ColumnWidth = double.PositiveInfinity;

                DocumentPaginator dpSnippet = (fdSnippet as IDocumentPaginatorSource).DocumentPaginator;
                dpSnippet.PageSize = new Size(peU.MediaSizeWidth, peU.MediaSizeHeight);
                // The origin margins passed to TitledPaginator are at least 48 device-independent
                // units on each axis.
                double width = Math.Max(peU.OriginWidth, 48);
                double height = Math.Max(peU.OriginHeight, 48);
                dpSnippet = new TitledPaginator(dpSnippet, dpSnippet.PageSize, new Size(width, height));

                List<DocumentNode> lsPath = currentNode.Path;
                string strPath = "";
                // Joins the names of all path entries except the last with "::", so the path [A,
                // B, C] gives "A::B", and a one-entry path gives an empty string.
                for (int i = 0; i < lsPath.Count - 1; i++) {
                    strPath += lsPath[i].Item.Name;
                    if (i < lsPath.Count - 2) strPath += "::";
                }

                (dpSnippet as GarreLix.Documents.Controls.TitledPaginator).Title = string.Format(Properties.Resources.MsgPrintJobCaption, " " + strPath);

                xpsdw.Write(dpSnippet);
            }
        }

        /// <summary>
        /// Print commands become available once any node has been rendered or selected.
        /// </summary>
        private void OnCanGoDefOperation(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = currentNode != null ;
        }

        private void OnCleanoutTable(object sender, ExecutedRoutedEventArgs e) {
        }

        private void CheckCleanoutTable(object sender, CanExecuteRoutedEventArgs e) {
            e.CanExecute = true;
        }
    }
}

#pragma warning restore 1591
