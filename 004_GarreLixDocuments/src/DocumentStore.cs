/*
 * Loads a document file and its style files from disk, then builds a tree of page nodes from it,
 * numbers those nodes and resolves their references. LoadDocument reads the header and body, picks
 * a style set for the UI language and resets LoadStatus. CreateDocumentRoot then uses that status
 * to build a root and pass it to BuildPageTree. All state lives in static fields shared by every
 * caller: lookup maps that Reset clears, the current page, a cache of resource managers keyed by
 * id, and the source folder kept in DocumentSettings. Reference resolution runs through a
 * delegate's asynchronous call, and BuildCompleted turns true only when that call ends.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Threading;
using GarreLix.Code.Globalization;
using GarreLix.Documents.Converters;
using GarreLix.Documents.Models;
using GarreLix.Resources.Shared;
using GarreLix.Serialization;
using GarreLix.Serialization.Xml;
using ResourceManager = System.Resources.ResourceManager;

namespace GarreLix.Documents
{
  public static class DocumentStore
  {
    public const string UdsExtension = ".uds";

	#region Fields

	/// <summary>
	/// Backing field for CurrentSettings; CreateDocumentRoot replaces it with the loaded document's
	/// settings.
	/// </summary>
	private static DocumentSettings _settings = null;

	/// <summary>
	/// Set from the header's LanguageId in LoadDocument; it keeps its previous value if that id is
	/// not a valid culture.
	/// </summary>
	public static CultureInfo ActiveCulture = null;    
    public static bool IsReady = false;
    public static bool HasCommandLineFile = false;
    public static LoadStatus LoadStatus = 
      LoadStatus.NotInitialized;
    
    private static string _openingFile = null;
    private static string _resources = null;

    public static DocumentNode CurrentPage = null;
    public static ChecksumFunc CachedDocumentIndex = null;
    public static ChecksumAction CachedStyleIndex = null;

    /// <summary>
    /// Passed to each page's ResolveReferences; Reset clears this map, SourcesByKey and
    /// ResolvedNodesByKey, but not KeyCounts, NodesByName or LoadedPaths.
    /// </summary>
    public static Dictionary<string, List<NodeContainer>> NodesByKey = 
      new Dictionary<string, List<NodeContainer>>();

    public static Dictionary<string, 
      List<ContentNode>> SourcesByKey = 
      new Dictionary<string, List<ContentNode>>();
    
    public static Dictionary<string, List<NodeContainer>> ResolvedNodesByKey =
      new Dictionary<string, List<NodeContainer>>();
    
    public static Dictionary<string, int> KeyCounts = 
      new Dictionary<string, int>();
    
    public static Dictionary<string, DocumentNode> NodesByName =
      new Dictionary<string, DocumentNode>();

    public static List<string> LoadedPaths = new List<string>();

    //ResourceMap
    public static string ResourceNamespace = "";
    public static Assembly ResourceAssembly = null;
    public static bool UseFileResources = false;

    /// <summary>
    /// Cache of resource managers keyed by resource id, shared by both GetPageConverter overloads,
    /// so the same id returns the same instance from either one.
    /// </summary>
    private static Dictionary<string, LocalizedResources> _resourceMap = 
      new Dictionary<string, LocalizedResources>();


    public static bool BuildCompleted = false;

    internal static bool IsCompressed = false;

    internal static XmlDocumentSerializer Serializer;

    #endregion


    #region Внешние переменные

    public static DocumentSettings CurrentSettings
    {
      get
      {
        // Lazily creates default settings on first read, so the getter never returns null unless
        // null was assigned and then read again.
        if (_settings == null)
          _settings = new DocumentSettings();
        return _settings;
      }
      set
      {
        _settings = value;
      }
    }

    /// <summary>
    /// Папка с ресурсами открываемого документа.
    /// </summary>
    public static string ResourceFolder
    {
      get
      {
        // Assigning null brings back the default folder name on the next read.
        if (_resources == null)
        {
          _resources = "Resources";          
        }
        return _resources;
      }
      set
      {
        _resources = value;
      }
    }
    
    public static string FileName
    {
      get
      {
        return _openingFile;
      }
      set
      {
        _openingFile = value;
      }
    }

    /// <summary>
    /// Полный путь к папке открываемого документа.
    /// </summary>
    public static string AppDirectory
    {
      get
      {
        // Resolved once and cached in DocumentSettings; later reads skip the command-line check.
        if (_root == null)
        {
          string[] commands = Environment.GetCommandLineArgs();
          if (commands.Length > 1)
          {
            try
            {
              if (File.Exists(commands[1]))
              {
                string fullPath = Path.GetFullPath(commands[1]);
                // The first argument is split at its last backslash: "C:\Docs\a.uds" gives the
                // root "C:\Docs" and the file name "a.uds". Any exception during this check is
                // swallowed, and the assembly location is used instead.
                _root = fullPath.Substring(0, fullPath.LastIndexOf('\\'));
                _openingFile = fullPath.Substring(fullPath.LastIndexOf('\\') + 1);
                HasCommandLineFile = true;
              }
            }
            catch { }
          }
          if (_root == null)
          {
            string root = Assembly.GetExecutingAssembly().CodeBase.Substring("file:///".Length);
            int index = root.LastIndexOf('/');
            root = root.Substring(0, index);
            _root = root;
          }
        }
        return _root;
      }
      set
      {
        _root = value;
      }
    }

    /// <summary>
    /// The root is stored in a static field of DocumentSettings, so other code that reads that
    /// field sees the same folder.
    /// </summary>
    private static string _root
    {
      get { return DocumentSettings._sourceLocation; }      
      set { DocumentSettings._sourceLocation = value; }
    }

    #endregion

    #region 

    public static void Reset()
    {
      NodesByKey.Clear();
      SourcesByKey.Clear();
      ResolvedNodesByKey.Clear();
    }


    #endregion

    public static string ComposePageKey(string id, string page)
    {
      // For example, id "n1" and page "p2" give "n1@p2".
      return id + "@" + page;
    }

    public static LocalizedResources GetPageConverter(PageDescriptor page)
    {
      LocalizedResources rm = null;
      // The cache is keyed only by id, so a later change to UseFileResources or ResourceNamespace
      // does not affect managers that are already cached.
      if (!_resourceMap.TryGetValue(page.ResID, out rm))
      {
        rm = new LocalizedResources();
        if (UseFileResources)
          rm.ResourceStore = ResourceManager.CreateFileBasedResourceManager(page.ResID, AppDirectory + "\\" + ResourceFolder, null);
        else
          rm.ResourceStore = new ResourceManager(ResourceNamespace + "." + page.ResID, ResourceAssembly);
        _resourceMap.Add(page.ResID, rm);
      }
      return rm;
    }

    public static LocalizedResources GetPageConverter(PageDescriptor page, bool stringsOrImages)
    {
      LocalizedResources rm = null;
      // True selects the page's string resource id and false its image resource id; both use the
      // same caching and lookup-source rules as the single-argument overload.
      if (stringsOrImages)
      {
        if (!_resourceMap.TryGetValue(page.StringResID, out rm))
        {
          rm = new LocalizedResources();
          if (UseFileResources)
            rm.ResourceStore = ResourceManager.CreateFileBasedResourceManager(page.StringResID, AppDirectory + "\\" + ResourceFolder, null);
          else
            rm.ResourceStore = new ResourceManager(ResourceNamespace + "." + page.StringResID, ResourceAssembly);
          _resourceMap.Add(page.StringResID, rm);
        }
      }
      else
      {
        if (!_resourceMap.TryGetValue(page.ImageResID, out rm))
        {
          rm = new LocalizedResources();
          if (UseFileResources)
            rm.ResourceStore = ResourceManager.CreateFileBasedResourceManager(page.ImageResID, AppDirectory + "\\" + ResourceFolder, null);
          else
            rm.ResourceStore = new ResourceManager(ResourceNamespace + "." + page.ImageResID, ResourceAssembly);
          _resourceMap.Add(page.ImageResID, rm);
        }
      }
      return rm;
    }

    public static string ResourceIdToGuid(string resid)
    {
      byte[] resrec =  HashHelper.ConvertBase64StringToResIDBytes(resid);
      // Only a 16-byte result can form a Guid; any other length gives the empty result.
      if (resrec.Length == 16)
      {
        System.Guid guid = new Guid(resrec);
        return guid.ToString();
      }
      return "";
    }

    public static string BuildNodeNumber(DocumentNode v)
    {
      if (v.NodeType.Kind == NodeKind2.Formula)
      {
        var num = v.IndexPath;
        string ret = "";
        foreach (int i in num)
          ret += i + ".";

        // The path is joined with dots and the trailing dot is trimmed: an IndexPath of 2, 1, 3
        // builds "2.1.3." and returns "2.1.3". Nodes that are not formulas get "??".
        return ret.Trim(new char[] { '.' });
      }

      return "??";
    }    

    #region

    public static void BuildPageTree(CultureContext info, Document doc, DocumentNode component)
    {
      DocumentStore.Reset();
      component.Children.Clear();

      if (doc.RootPage != null)
      {
        int order = 0;
        // The order counter advances for every entry, new or not, so each page's Order matches its
        // position in RootPage.
        foreach (PageEntry pageInfo in doc.RootPage)
        {
          var pi = pageInfo;
          if (!pi.bNew)
          {
            var page = new DocumentNode();
            page.Item = new NodeContainer();
            page.Item.AttachToContainer(component.Item);
            // The page key is set before Load so that the page's content already carries its
            // resource id while it loads.
            page.Item.Content.PageKey = page.Item.EffectiveSettings.ResID;

            page.Load(info, pi);
            page.Order = order;
            page.Parent = component;
            component.Children.Add(page);            
          }
          order++;
        }

        // Links load only after every page has been added, so a page can link to pages that come
        // after it.
        foreach(DocumentNode child in component.Children)
        {
          if (!child.bNew)
            child.LoadLinks();
        }        
      }

      if (doc.RootPage != null)
      {
        if (doc.RootPage.Where(p => p.bNew).Count() > 0)
        {
          int order = 0;
          foreach (PageEntry item in doc.RootPage)
          {
            var pi = item;
            if (pi.bNew)
            {
              var page = new DocumentNode();
              page.Id = (pi.ID);
              page.Item = new NodeContainer();
              page.Item = pi.Data.Node as NodeContainer;            
              page.bNew = true;
              page.Order = order;
              page.Parent = component;
              // New entries are inserted at their RootPage position. For entries A, new B, C, the
              // first pass adds A with order 0 and C with order 2; here B with order 1 is inserted
              // at index 1, which gives A, B, C.
              if (order == component.Children.Count)
                component.Children.Add(page);
              else
                component.Children.Insert(order, page);              
            }

            order++;
          }
          component.Refresh();
        }
      }

      // NumberNodes reads CurrentPage, so it must be set before numbering starts.
      CurrentPage = component;

      NumberNodes();      

      BuildCompleted = false;
      // BuildCompleted is cleared before the asynchronous call starts; the completion callback
      // sets it again once ResolveChildren finishes on a thread-pool thread.
      var d = new TreeBuildCallback(ResolveChildren);
      var dg = new AsyncCallback(_GetFormulaIDCompleted);
      d.BeginInvoke(component, dg, null);
    }

    public static void NumberNodes()
    {
      // One index is shared by all pages, so sequence numbers continue from one page to the next
      // instead of restarting.
      var elemenIndex = new Dictionary<string, int>();
      
      foreach (DocumentNode child in CurrentPage.Children)
      {
        if (!child.bNew)
          child.AssignSequenceNumbers(elemenIndex);
      }

      // A second pass resolves reference numbers only after every page has been numbered, so
      // forward references find their numbers.
      foreach (DocumentNode child in CurrentPage.Children)
      {
        if (!child.bNew)
          child.ResolveReferenceNumbers();
      }
    }

    public static void ResolveChildren(DocumentNode component)
    {
      foreach (DocumentNode page in component.Children)
      {
        if (!page.bNew)
          page.ResolveReferences(NodesByKey);
      }
    }

    /// <summary>
    /// Runs on the completion of the asynchronous ResolveChildren call and only raises the flag.
    /// </summary>
    private static void _GetFormulaIDCompleted(IAsyncResult ar)
    {
      BuildCompleted = true;
    }    

    public static Document LoadDocument(string directory, string ufdfilename, string uiLanguage)
    {
      //Check whether we are possesing the correct file name
      string path = directory.Replace('/', '\\') + "\\" + ufdfilename;
      // A name without an extension prefers the compressed file: for "C:/d" and "book",
      // "C:\d\book.udsz" is used if it exists, otherwise "C:\d\book.uds".
      if (!path.EndsWith(UdsExtension) && !path.EndsWith(".udsz"))
      {
        if (File.Exists(path + ".udsz"))
          path += ".udsz";
        else if (File.Exists(path + UdsExtension))
          path += UdsExtension;
      }

      if (!File.Exists(path))
      {
        // A missing file sets the Error status and returns null without opening anything.
        LoadStatus = LoadStatus.Error;
        return null;
      }

      // A new document waits for its tree: CreateDocumentRoot builds it on every load.
      LoadStatus = LoadStatus.NotInitialized;

      IsCompressed = path.EndsWith(".udsz");

      //Load document into the a package File
      var stream = new FileStream(path, FileMode.Open, FileAccess.Read);
      try
      {

      var scheme = new DocumentScheme();
      // The header is read first, and the body is then deserialized from the same stream.
      scheme.Load(stream);

      int lcd = scheme.LanguageId;
      try
      {
        ActiveCulture = new System.Globalization.CultureInfo(lcd);
      }
      catch (Exception e)
      {
        System.Diagnostics.Debug.WriteLine(e.Message);
      }

      if (scheme.IsEncrypted)
      {
        throw new Exception("Encrypted resources is not handled in the present application");
      }

      //Identify the language of the xaml file
      var filelang = (CultureCode)scheme.Language;

      Serializer = new XmlDocumentSerializer();

      Document doc = null;
      if (!IsCompressed)
        doc = ((ISerializer)Serializer).Deserialize(stream, -1L) as Document;
      else
      {
        // Closing the GZip stream also closes the file stream, because leaveOpen is false; the
        // finally block disposes the file stream as well.
        GZipStream zstram = new GZipStream(stream, CompressionMode.Decompress, false);
        doc = ((ISerializer)Serializer).Deserialize(zstram, -1L) as Document;
      }
      doc.Header = scheme;
      // Enum.Parse throws if the document's culture name is not a CultureCode member name.
      CultureCode langOfXaml = (CultureCode)System.Enum.Parse(typeof(CultureCode), doc.CultureName);

      // This language check runs only in builds where Debug is enabled.
      Debug.Assert(filelang == langOfXaml);

      Load_Styles(doc, directory, uiLanguage);

      // Serializer is held only for the length of a load; if deserialization throws, it stays set.
      Serializer = null;
      return doc;
      }
      finally
      {
        stream.Dispose();
      }
    }

    private static void Load_Styles(Document doc, string directory, string uiLanguae)
    {
      var settings = directory.Replace('/', '\\') + "\\Styles";
      if (Directory.Exists(settings))
      {
        string sufix = (IsCompressed ? "z" : "");
        var settingsFiles = Directory.GetFiles(settings, "*.udss" + sufix);

        foreach (var _settingFile in settingsFiles)
        {
          StyleResources dds = new StyleResources();
          dds.Location = new Uri(_settingFile);
          // The culture comes from the last dot-separated part of the file name: "main.de-DE.udss"
          // loses its extension and yields "de-DE", whose LCID becomes the style key.
          var name = _settingFile.Substring(0, _settingFile.Length - (".udss" + sufix).Length);
          name = name.Substring(name.LastIndexOf('.') + 1);
          var ci = new System.Globalization.CultureInfo(name);
          dds.LCID = ci.LCID;
          doc.Settings.Styles.Add(dds.LCID, dds);
        }
      }

      var _ci = new System.Globalization.CultureInfo(uiLanguae);
      StyleResources _ds = null;
      // Fallback is tried only when a style set exists for the document's own culture; otherwise
      // _ds stays null and no resource table is loaded.
      if (!doc.Settings.Styles.TryGetValue(_ci.LCID, out _ds))
      {
        //перление на записи в несколько уровнней
        if (doc.Settings.Styles.ContainsKey(ActiveCulture.LCID))
        {//use langue of xaml
          // Chinese UI cultures fall back to "zh-CHS"; other cultures fall back to their parent,
          // so "de-AT" tries "de" before the document culture.
          if (_ci.Name.StartsWith("zh-"))
            _ci = new System.Globalization.CultureInfo("zh-CHS");
          else
            _ci = _ci.Parent;

          // When the parent is the invariant culture, the document culture's style set is used
          // directly.
          if (!(_ci.LCID == System.Globalization.CultureInfo.InvariantCulture.LCID))
          {
            if (!doc.Settings.Styles.TryGetValue(_ci.LCID, out _ds))
              _ds = doc.Settings.Styles[ActiveCulture.LCID];
          }
          else
            _ds = doc.Settings.Styles[ActiveCulture.LCID];
        }
      }

      //if found the profile, then use it.
      if (_ds != null && _ds.TryLoad(IsCompressed))
        doc.Settings.ResourceTable = _ds.ResourceTable;

      // The recorded UI LCID is the one last tried, which may be the fallback culture and not the
      // requested one.
      doc.Settings.UiLCID = _ci.LCID;
    }

    /// <summary>
    /// Builds the root only while LoadStatus is NotInitialized; in any other state it returns null.
    /// The document settings become CurrentSettings, and LoadStatus Success tells the reader shell
    /// that the tree is there.
    /// </summary>
    public static DocumentNode CreateDocumentRoot(Document doc)
    {
      if (LoadStatus == LoadStatus.NotInitialized)
      {
        // The document's settings become the shared settings before the tree is built, so code
        // that reads CurrentSettings during the build sees them.
        _settings = doc.Settings;

        DocumentNode result = new DocumentNode();
        result.Item = new NodeContainer(); 
        result.Item.NodeType = new NodeTypeInfo();
        result.Item.NodeType.Kind = NodeKind2.None;
        result.Item.Settings.DocumentId = doc.Id;
        result.SetValue(NodeContainer.HasIdProperty, true);
        // No culture context is passed to the pages' Load calls. Success is set when BuildPageTree
        // returns, while reference resolution may still be running; BuildCompleted tracks that
        // part.
        BuildPageTree(null, doc, result);
        LoadStatus = LoadStatus.Success;
        return result;
      }
      else
        return null;
    }

    #endregion    
    
    internal static void FlushDispatcher(Dispatcher disp)
    {
      if (disp == null)
        return;

      // A Background-priority operation is queued to end a nested frame. PushFrame keeps pumping
      // until that operation runs, which happens after all work of higher priority already queued
      // has been processed.
      DispatcherFrame frame = new DispatcherFrame();
      DispatcherOperation op = disp.BeginInvoke(DispatcherPriority.Background,
          new DispatcherOperationCallback(ExitFrame), frame);
      Dispatcher.PushFrame(frame);
      // If the frame ended without the queued operation running, that operation is aborted so it
      // does not run later.
      if (op.Status != DispatcherOperationStatus.Completed)
      {
        op.Abort();
      }
    }    



    #region 
    // Exit the dispatcher frame.
    private static object ExitFrame(object f)
    {
      ((DispatcherFrame)f).Continue = false;
      // Setting Continue to false makes PushFrame return once this callback finishes.
      return null;
    }
    #endregion
  }
}
