/*
 * Loads a document file from disk into a DocumentModel, builds the in-memory tree of DocumentNode2
 * items from it, and keeps the process-wide state that the rest of the document code reads.
 * LoadDocument resolves the file name, reads the header, deserializes the body (through GZip when
 * the name ends in .udsz) and picks a style sheet by culture. CreateRoot then wraps the model in a
 * root node and calls PopulateTree, which rebuilds the key tables and starts sibling linking on a
 * background delegate whose completion sets IsLoadCompleted. Resource managers are cached per
 * resource name, built either from files under the application directory or from ResourceAssembly.
 * All state is static and shared by every caller.
 */
namespace GarreLix.Documents
{
using System;
using System.Collections.Generic;
using System.Resources;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Globalization;
using GarreLix.Documents.Converters;
using GarreLix.Documents.Models;
using System.Linq;
using System.Windows.Threading;
using GarreLix.Code.Globalization;
using GarreLix.Resources.Shared;
using GarreLix.Serialization;
using GarreLix.Serialization.Xml;
using System.IO.Compression;

	public static class DocumentLoader
	{
		#region 文档版本

		public const string DocumentExtension = ".uds";

		#endregion

		/// <summary>
		/// Root of the tree built by the last PopulateTree call; IndexNodes walks its children, so
		/// it must be set before IndexNodes runs.
		/// </summary>
		public static DocumentNode2 CurrentRoot;
		/// <summary>
		/// Exists only while LoadDocument runs and is set back to null once styles are loaded.
		/// </summary>
		internal static XmlDocumentSerializer Serializer;

		#region 文档设置

		private static DocumentSettings currentSettings = null;

		public static DocumentSettings CurrentSettings {
			// Lazily creates an empty DocumentSettings on first read; CreateRoot later replaces it
			// with the loaded model's settings.
			get {
				if (currentSettings == null)
					currentSettings = new DocumentSettings ();
				return currentSettings;
			}
			set {
				currentSettings = value;
			}
		}

		public static CultureInfo DocumentCulture = null;
		public static bool IsRestricted = false;
		/// <summary>
		/// LoadDocument sets NotFound when no file matches, and CreateRoot builds a tree only while
		/// this is Success.
		/// </summary>
		public static LoadStatus Status = LoadStatus.Success;
		public static CachedDocument SharedDocument = null;
		public static PendingState SharedState = null;

		#endregion 文档设置

		#region 文档路径

		public static bool IsPathFromArguments = false;

		public static string ApplicationDirectory {
			// Resolved once and cached in DocumentSettings.BaseDirectory. If the first
			// command-line argument names an existing file, its folder is used and its file name
			// goes to ApplicationFileName; otherwise the folder of the executing assembly's
			// CodeBase is used.
			get {
				if (BaseDirectory == null) {
					string[] args = System.Environment.GetCommandLineArgs ();
					if (args.Length > 1) {
						// Any exception while inspecting the argument is swallowed, so the
						// assembly-folder fallback below still runs.
						try {
							if (System.IO.File.Exists (args [1])) {
								string fullPath = System.IO.Path.GetFullPath (args [1]);
								// Splits at the last backslash: C:\Docs\a.uds gives the folder
								// C:\Docs and the file name a.uds.
								BaseDirectory = fullPath.Substring (0, fullPath.LastIndexOf ('\\'));
								applicationFileName = fullPath.Substring (fullPath.LastIndexOf ('\\') + 1);
								IsPathFromArguments = true;
							}
						}
						catch {
						}
					}
					if (BaseDirectory == null) {
						string p = Assembly.GetExecutingAssembly ().CodeBase.Substring ("file:///".Length);
						int index = p.LastIndexOf ('/');
						p = p.Substring (0, index);
						BaseDirectory = p;
					}
				}
				return BaseDirectory;
			}
			set {
				BaseDirectory = value;
			}
		}

		/// <summary>
		/// Backed by a static member of DocumentSettings, so the value survives replacement of
		/// CurrentSettings.
		/// </summary>
		private static string BaseDirectory {
			get {
				return DocumentSettings.BaseDirectory;
			}
			set {
				DocumentSettings.BaseDirectory = value;
			}
		}

		private static string applicationFileName = null;
		public static string ApplicationFileName {
			get {
				return applicationFileName;
			}
			set {
				applicationFileName = value;
			}
		}

		private static string resourceFolderName = null;
		public static string ResourceFolderName {
			get {
				// Falls back to "Resources" whenever the field is null, including after being set
				// to null.
				if (resourceFolderName == null) resourceFolderName = "Resources";
				return resourceFolderName;
			}
			set {
				resourceFolderName = value;
			}
		}
		#endregion 文档路径

		#region 文档载入、更新

		/// <summary>
		/// NodesByKey, ElementsByKey and ArchivedNodesByKey are cleared by Reset at the start of
		/// each PopulateTree; NodesByKey is the table LinkChildren hands to each child.
		/// </summary>
		public static Dictionary<string, List<DocumentNode>> NodesByKey = new Dictionary<string, List<DocumentNode>> ();

		public static Dictionary<string, List<DocumentImage>> ElementsByKey = new Dictionary<string, List<DocumentImage>> ();

		public static Dictionary<string, List<DocumentNode>> ArchivedNodesByKey = new Dictionary<string, List<DocumentNode>> ();

		public static Dictionary<string, int> KeyCounts = new Dictionary<string, int> ();

		public static Dictionary<string, DocumentNode2> NodeLookup = new Dictionary<string, DocumentNode2> ();

		public static List<string> LoadedPaths = new List<string> ();

		public static bool IsLoadCompleted = false;
		internal static bool IsCompressed = false;

		#endregion 文档载入、更新

		#region 文档资源

		/// <summary>
		/// Prefix for embedded resource base names, joined with a dot to the page's name when
		/// UseFileResources is false.
		/// </summary>
		public static string ResourceNamespace = "";
		public static System.Reflection.Assembly ResourceAssembly = null;
		public static bool UseFileResources = false;

		/// <summary>
		/// Managers keyed by the resource name they were built for, so each name creates its
		/// manager once; Reset does not clear this cache.
		/// </summary>
		private static Dictionary<string, ResourceManagerHolder> resourceManagers = new Dictionary<string, ResourceManagerHolder> ();

		/// <summary>
		/// Clears only the three key tables; KeyCounts, NodeLookup, LoadedPaths and the
		/// resource-manager cache keep their contents.
		/// </summary>
		public static void Reset () {
			NodesByKey.Clear ();
			ElementsByKey.Clear ();
			ArchivedNodesByKey.Clear ();
		}

		/// <summary>
		/// For id "n1" and page "home" this returns "n1@home".
		/// </summary>
		public static string BuildPageKey (string id, string page) {
			return id + "@" + page;
		}

		/// <summary>
		/// Looks up or creates the manager for page.TypeSpace. File-based managers read from
		/// ApplicationDirectory\ResourceFolderName, and embedded ones use the base name
		/// ResourceNamespace.TypeSpace in ResourceAssembly.
		/// </summary>
		public static ResourceManagerHolder GetResourceManager (PageResourceNames page) {
			ResourceManagerHolder mc = null;
			if (resourceManagers.TryGetValue (page.TypeSpace, out mc) == false) {
				mc = new ResourceManagerHolder ();
				if (UseFileResources)
					mc.Manager = ResourceManager.CreateFileBasedResourceManager (page.TypeSpace, ApplicationDirectory + "\\" + ResourceFolderName, null);
				else
					mc.Manager = new ResourceManager (ResourceNamespace + "." + page.TypeSpace, ResourceAssembly);
				resourceManagers.Add (page.TypeSpace, mc);
			}

			return mc;
		}

		/// <summary>
		/// Same caching as the overload above, keyed by TypeRoot when forceData is true and by
		/// ControlId otherwise. Both overloads share one cache, so equal strings taken from
		/// different fields reuse the same manager.
		/// </summary>
		public static ResourceManagerHolder GetResourceManager (PageResourceNames page, bool forceData)
		{
			ResourceManagerHolder mc = null;

			if (forceData)
			{
				if (resourceManagers.TryGetValue (page.TypeRoot, out mc) == false)
				{
					mc = new ResourceManagerHolder ();
					if (UseFileResources)
						mc.Manager = ResourceManager.CreateFileBasedResourceManager (page.TypeRoot, ApplicationDirectory + "\\" + ResourceFolderName, null);
					else
						mc.Manager = new ResourceManager (ResourceNamespace + "." + page.TypeRoot, ResourceAssembly);
					resourceManagers.Add (page.TypeRoot, mc);
				}
			}
			else
			{
				if (resourceManagers.TryGetValue (page.ControlId, out mc) == false)
				{
					mc = new ResourceManagerHolder ();
					if (UseFileResources)
						mc.Manager = ResourceManager.CreateFileBasedResourceManager (page.ControlId, ApplicationDirectory + "\\" + ResourceFolderName, null);
					else
						mc.Manager = new ResourceManager (ResourceNamespace + "." + page.ControlId, ResourceAssembly);
					resourceManagers.Add (page.ControlId, mc);
				}
			}

			return mc;
		}

		/// <summary>
		/// Turns the id into bytes through ResourceCodec and formats them as a Guid; any length
		/// other than 16 bytes returns an empty string instead of throwing.
		/// </summary>
		public static string ResourceIdToGuid (string resid) {
			byte[] bytes = ResourceCodec.StringToBytes (resid);
			if (bytes.Length == 16) {
				Guid id = new Guid (bytes);
				return id.ToString ();
			}
			else {
				return "";
			}
		}

		/// <summary>
		/// For an element whose Path is [2, 0, 5], the loop builds "2.0.5." and Trim removes the
		/// trailing dot to give "2.0.5"; an empty path gives an empty string, and any non-element
		/// kind gives "??".
		/// </summary>
		public static string BuildNodePath (DocumentNode2 node) {
			if (node.NodeType.Kind == NodeKind.Element) {
				List<int> path = node.Path;
				string result = "";
				foreach (int index in path) {
					result += index + ".";
				}

				return result.Trim (new char[] { '.' });
			}
			else {
				return "??";
			}
		}

		#endregion

		#region 文档树

		/// <summary>
		/// Rebuilds root's children from model.Entries in two passes: real entries are created and
		/// loaded first, then reference entries are inserted at their entry positions. Any linking
		/// still running from the previous call is awaited before the shared tables are cleared, so
		/// that work never reads tables being rebuilt.
		/// </summary>
		public static void PopulateTree (LocaleContext context, DocumentModel model, DocumentNode2 root) {
			if (linkResult != null) {
				linkResult.AsyncWaitHandle.WaitOne ();
				linkResult = null;
				linkToken = null;
			}
			IsLoadCompleted = false;
			Reset ();

			root.Children.Clear ();

			int index;
			NodeEntry entry;
			DocumentNode2 node;

			if (model.Entries != null) {
				index = 0;
				foreach (NodeEntry item in model.Entries) {
					entry = item;
					if (!entry.IsReference) {
						node = new DocumentNode2 ();
						node.Element = new DocumentNode ();
						// The node inherits from the root before LoadFromData, so the TypeSpace
						// copied next comes from the inherited resource names.
						node.Element.InheritFrom (root.Element);
						((SharedContent)node.Element.Content).TypeSpace = node.Element.ResourceNames.TypeSpace;
						node.LoadFromData (context, entry);
						node.Order = index;
						node.Parent = root;
						root.Children.Add (node);
					}
					// index counts every entry, references included, so Order equals the entry's
					// position in model.Entries.
					index++;
				}

				// Content is loaded only after every real child has been created and registered by
				// key.
				foreach (DocumentNode2 child in root.Children) {
					if (!child.IsReference)
						child.LoadContent ();
				}
			}

			if (model.Entries != null && model.Entries.Where (e => e.IsReference).Count () > 0) {
				index = 0;
				foreach (NodeEntry item in model.Entries) {
					entry = item;
					if (entry.IsReference) {
						node = new DocumentNode2 ();
						node.Id = entry.ID;
						node.Element = new DocumentNode ();
						node.Element = entry.Data.Target as DocumentNode;
						node.IsReference = true;
						node.Order = index;
						node.Parent = root;
						// With entries [A, R, B] the first pass leaves [A, B], and R at index 1 is
						// inserted between them to give [A, R, B]; an index equal to the count
						// appends instead.
						if (index == root.Children.Count)
							root.Children.Add (node);
						else
							root.Children.Insert (index, node);
					}
					index++;
				}

				root.Refresh ();
			}

			// Must precede IndexNodes, which walks CurrentRoot's children.
			CurrentRoot = root;
			IndexNodes ();

			// Linking runs through the delegate's BeginInvoke on a worker thread, and the fresh
			// token lets OnLinkCompleted tell this run from an earlier one.
			TreeNodeHandler link = new TreeNodeHandler (LinkChildren);
			AsyncCallback completed = new AsyncCallback (OnLinkCompleted);
			linkToken = new object ();
			linkResult = link.BeginInvoke (root, completed, linkToken);
		}

		/// <summary>
		/// Together these identify the linking run in progress; PopulateTree waits on linkResult
		/// before starting another.
		/// </summary>
		private static object linkToken = null;
		private static IAsyncResult linkResult = null;

		/// <summary>
		/// Skips reference children in both passes, and every real child counts its keys before any
		/// child sorts its property cache.
		/// </summary>
		public static void IndexNodes () {
			Dictionary<string, int> counts = new Dictionary<string, int> ();
			foreach (DocumentNode2 child in CurrentRoot.Children) {
				if (!child.IsReference)
					child.CountKeys (counts);
			}

			foreach (DocumentNode2 child in CurrentRoot.Children) {
				if (!child.IsReference)
					child.SortPropertyCache ();
			}
		}

		/// <summary>
		/// Runs on the worker thread started by PopulateTree and passes the shared NodesByKey table
		/// to each non-reference child.
		/// </summary>
		public static void LinkChildren (DocumentNode2 root) {
			foreach (DocumentNode2 child in root.Children) {
				if (!child.IsReference)
					child.LinkSiblings (NodesByKey);
			}
		}

		/// <summary>
		/// Only the latest run's completion sets IsLoadCompleted, so a stale callback cannot mark a
		/// newer load complete.
		/// </summary>
		private static void OnLinkCompleted (IAsyncResult result) {
			if (result.AsyncState == linkToken)
				IsLoadCompleted = true;
		}

		#endregion

		#region 文档加载

		/// <summary>
		/// Separators are normalized to backslashes. A name without .uds or .udsz gets .udsz if
		/// that file exists, else .uds, and a missing file sets Status to NotFound and returns
		/// null. The header is read first, then the rest of the stream is deserialized.
		/// </summary>
		public static DocumentModel LoadDocument (string path, string fileName, string cultureName) {
			string filePath = path.Replace ('/', '\\') + "\\" + fileName;

			if (!filePath.EndsWith (DocumentExtension) && !filePath.EndsWith (".udsz")) {
				if (System.IO.File.Exists (filePath + ".udsz"))
					filePath = filePath + ".udsz";
				else if (System.IO.File.Exists (filePath + DocumentExtension))
					filePath = filePath + DocumentExtension;
			}

			if (!System.IO.File.Exists (filePath)) {
				Status = LoadStatus.NotFound;
				return null;
			}

			IsCompressed = filePath.EndsWith (".udsz");
			System.IO.FileStream stream = new System.IO.FileStream (filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
			try {
			var reader = new DocumentReader ();
			reader.ReadHeader (stream);

			int cultureId = reader.CultureId;

			// An unknown culture id is only logged, which leaves DocumentCulture as it was;
			// LoadStyles reads it later.
			try {
				DocumentCulture = new CultureInfo (cultureId);
			}
			catch (Exception ex) {
				Debug.WriteLine (ex.Message);
			}

			// The finally block still closes the file when this throws.
			if (reader.IsEncrypted) {
				throw new Exception ("Encrypted resources is not handled in the present application");
			}

			LocaleKind headerKind = (LocaleKind)reader.Kind;
			Serializer = new XmlDocumentSerializer ();
			DocumentModel model;
			if (!IsCompressed) {
				model = ((ISerializer)Serializer).Deserialize (stream, -1L) as DocumentModel;
			}
			else {
				// leaveOpen is false, so disposing the GZip stream also closes the file stream
				// before the finally block disposes it again.
				using (GZipStream zipped = new GZipStream (stream, CompressionMode.Decompress, false))
				model = ((ISerializer)Serializer).Deserialize (zipped, -1L) as DocumentModel;
			}

			model.Header = reader;
			// model.Version must name a LocaleKind member or Enum.Parse throws; debug builds also
			// check that it matches the header.
			LocaleKind modelKind = (LocaleKind)Enum.Parse (typeof (LocaleKind), model.Version);
			Debug.Assert (headerKind == modelKind);
			// IsCompressed still describes this file here, and LoadStyles picks the style-file
			// extension from it.
			LoadStyles (model, path, cultureName);
			Serializer = null;

			return model;
			}
			finally {
				stream.Dispose ();
			}
		}

		/// <summary>
		/// Registers each Styles\*.udss file (*.udssz for compressed documents) under the LCID of
		/// the culture named before the extension, then picks the style for cultureName and loads
		/// its sheet into the settings.
		/// </summary>
		private static void LoadStyles (DocumentModel model, string path, string cultureName) {
			string stylesPath = path.Replace ('/', '\\') + "\\Styles";
			if (System.IO.Directory.Exists (stylesPath)) {
				string suffix = IsCompressed ? "z" : "";
				string[] files = System.IO.Directory.GetFiles (stylesPath, "*.udss" + suffix);

				foreach (string file in files) {
					HomeSection section = new HomeSection ();
					section.Location = new Uri (file);
					// Drops the extension, then keeps the text after the last dot, so
					// ...\Styles\home.fr-FR.udss yields fr-FR.
					string name = file.Substring (0, file.Length - (".udss" + suffix).Length);
					name = name.Substring (name.LastIndexOf ('.') + 1);
					var fileCulture = new CultureInfo (name);
					section.LCID = fileCulture.LCID;
					// Dictionary.Add throws if two files map to the same LCID.
					model.Settings.Styles.Add (section.LCID, section);
				}
			}

			var culture = new CultureInfo (cultureName);

			HomeSection selected = null;
			// The fallback runs only when the requested culture has no style and the document
			// culture has one; otherwise selected stays null unless found directly, and no style
			// sheet is set.
			if (!model.Settings.Styles.TryGetValue (culture.LCID, out selected) && model.Settings.Styles.ContainsKey (DocumentCulture.LCID)) {
				// Any zh- name tries zh-CHS; other names try their parent culture, e.g. fr-FR
				// tries fr.
				if (culture.Name.StartsWith ("zh-")) {
					culture = new System.Globalization.CultureInfo ("zh-CHS");
				}
				else {
					culture = culture.Parent;
				}

				// When the parent is the invariant culture, as for a neutral name like fr, the
				// document culture's style is used directly.
				if (culture.LCID != System.Globalization.CultureInfo.InvariantCulture.LCID) {
					if (!model.Settings.Styles.TryGetValue (culture.LCID, out selected)) {
						selected = model.Settings.Styles [DocumentCulture.LCID];
					}
				}
				else {
					selected = model.Settings.Styles [DocumentCulture.LCID];
				}
			}
			if (selected != null && selected.Load (IsCompressed)) {
				model.Settings.StyleSheet = selected.StyleSheet;
			}
			// Records the culture after any fallback, even when no style sheet was loaded.
			model.Settings.CultureId = culture.LCID;
		}

		/// <summary>
		/// Adopts the model's settings as CurrentSettings, builds a Root-kind node titled from the
		/// model and marked as having data, and fills it through PopulateTree with no locale
		/// context; any status other than Success returns null.
		/// </summary>
		public static DocumentNode2 CreateRoot (DocumentModel model) {
			if (Status == LoadStatus.Success) {
				CurrentSettings = model.Settings;
				DocumentNode2 root = new DocumentNode2 ();
				root.Element = new DocumentNode ();
				root.Element.NodeType = new NodeTemplate ();
				root.Element.NodeType.Kind = NodeKind.Root;
				root.Element.Metadata.Title = model.Title;
				root.SetValue (DocumentNode.HasDataProperty, true);

				PopulateTree (null, model, root);

				return root;
			}
			else
				return null;
		}

		#endregion

		/// <summary>
		/// Queues an empty Background-priority operation and pumps a nested frame until it runs, so
		/// queued work of higher priority is processed first. If the operation has not completed
		/// when the frame exits, it is aborted; a null dispatcher does nothing.
		/// </summary>
		internal static void FlushDispatcher (Dispatcher dispatcher) {
			if (dispatcher == null)
				return;
			DispatcherFrame dispatcherFrame = new DispatcherFrame ();
			DispatcherOperation dispatcherOperation = dispatcher.BeginInvoke (
				DispatcherPriority.Background, new DispatcherOperationCallback (delegate (object x) {
					DispatcherFrame frame = x as DispatcherFrame;
					frame.Continue = false;
					return null;
				}), dispatcherFrame);
			Dispatcher.PushFrame (dispatcherFrame);

			if (dispatcherOperation.Status != DispatcherOperationStatus.Completed) {
				dispatcherOperation.Abort ();
			}
		}
	}
}
