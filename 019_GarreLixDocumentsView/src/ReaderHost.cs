using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using GarreLix.Documents.View.Properties;
using GarreLix.Code.Globalization;
using GarreLix.Documents.Models;

namespace GarreLix.Documents.View
{
	public class ReaderHost : DependencyObject
	{
		#region Portable properties
		/// <summary>
		/// Created lazily, so callers always get a document, even before any load has run.
		/// </summary>
		public FlowDocument Doc { get { if (flowDocument == null) flowDocument = new FlowDocument(); return flowDocument; } set { flowDocument = value; } }
		public string DocumentFolder
		{
			get
			{
				return DocumentStore.AppDirectory;
			}
			set
			{
                DocumentStore.AppDirectory = value;
            }
		}
		public string DocumentFileName
		{
			get
			{
				// Cached after the first lookup. The file name set by OpenDocument wins over the
				// settings value, and an empty settings value leaves the result null.
				if (documentFileName == null)
				{
					if (DocumentStore.FileName == null)
					{
						if (!string.IsNullOrEmpty(Properties.Settings.Default._1361820189))
							documentFileName = Properties.Settings.Default._1361820189;
					}
					else
						documentFileName = DocumentStore.FileName;
				}

				return documentFileName;
			}
			set
			{
				documentFileName = value;
			}
		}
		#region class properties
		private FlowDocument flowDocument = null;
		private string documentFileName = null;
		private string resourceBaseUri = null;
		#endregion
		#endregion
		//==============================================
		#region Non Portable properties
		#region public static string DataFolder
		private static string dataFolder = null;
		public static string DataFolder
		{
			get
			{
				if (dataFolder == null)
				{
                    // The trailing backslash is trimmed so the appended segment does not produce a
                    // doubled separator.
                    dataFolder = System.Environment.GetEnvironmentVariable("APPDATA").TrimEnd(new char[] { '\\' });
                    dataFolder += "\\GarreLix\\UniDocBrowser";

                    // This runs only on the first access, so a folder deleted later is not
                    // recreated by this getter.
                    if (!System.IO.Directory.Exists(dataFolder))
                       EnsureDirectory(dataFolder);
				}
				return dataFolder;
			}
			set
			{
                dataFolder = value;
			}
		}
		#endregion
		public string ResourceBaseUri
		{
			get
			{
                if (resourceBaseUri == null)
					resourceBaseUri = "res://" + this.GetType().Namespace + ".Resources";

				return resourceBaseUri;
			}
			set
			{
			}
		}
		public string ImagesUri
		{
			get
			{
				// The whole path, separators included, is escaped, so "/" comes out as "%2F" in
				// the result.
				return Uri.EscapeDataString(DocumentFolder + @"/Images");
			}

			set
			{}
		}
		public string AudiosUri
		{
			get
			{
				return Uri.EscapeDataString(DocumentFolder + @"/Audios");
			}

			set
			{}
		}
		public string VideosUri
		{
			get
			{
				return Uri.EscapeDataString(DocumentFolder + @"/Videos");
			}

			set
			{}
		}
		#endregion
		//==============================================
		private GarreLix.Documents.Models.DocumentNode currentNode;
		public GarreLix.Documents.Models.DocumentNode CurrentNode
        {
            get { return currentNode; }
            set { currentNode = value; }
        }
        /// <summary>
        /// The store names the document's nodes from the resources beside the host's images
        /// (ResourceBaseUri): the set ResourceNamespace + "." + ResID in the host's own assembly.
        /// </summary>
        public ReaderHost()
        {
            DocumentStore.ResourceAssembly = GetType().Assembly;
            DocumentStore.ResourceNamespace = ResourceBaseUri.Substring("res://".Length);
        }
        public bool OpenDocument(string fileName)
        {
            string UD = null;

            string AppBaseDirPath = System.AppDomain.CurrentDomain.BaseDirectory;
            // The file is looked for only beside the program. A missing file skips parsing but
            // still marks the state as opened and loads the cultures.
            UD = AppBaseDirPath.TrimEnd(new char[] { '\\' }) + @"\" + fileName;
            if (UD != null && System.IO.File.Exists(UD))
            {
                FileStream F = new FileStream(UD, FileMode.Open,
                                                FileAccess.Read);

                DocumentScheme U = new DocumentScheme();
                U.Load(F);
                F.Close();

                ParseStatus S = U.Status;
                // Only I/O and lock failures stop the open. Any other parse status goes on to
                // record the folder and file name.
                if (S == ParseStatus.IOError || S == ParseStatus.FileLocked)
                {
                    try
                    {
                        // The inner try falls back to the raw exception text if the localized
                        // message cannot be shown.
                        System.Windows.MessageBox.Show(Properties.Resources._1080288647);
                    }
                    catch (Exception e)
                    {
                        System.Windows.MessageBox.Show(e.Message + "\r\n" + e.StackTrace);
                    }
                    return false;
                }

                // Splits the full path at the last backslash. For example "C:\App\Doc.ud" becomes
                // the folder "C:\App" and the name "Doc.ud".
                DocumentStore.AppDirectory = UD.Substring(0, UD.LastIndexOf('\\'));
                DocumentStore.FileName = UD.Substring(UD.LastIndexOf('\\') + 1);
                DocumentStore.HasCommandLineFile = true;
            }

            DocumentStore.IsReady = true;

            // File format: the first line is the selected culture name, and every later line is
            // "code number" separated by one space. A line without a space, or with a non-numeric
            // value, throws here.
            if (System.IO.File.Exists(DataFolder + "\\UICultures.data"))
            {
                Cultures = new List<CultureEntry>();
                System.IO.StreamReader R = new System.IO.StreamReader(DataFolder + "\\UICultures.data");
                string line = R.ReadLine();
                bool first = true;

                while (line != null)
                {
                    if (first)
                    {
                        CultureName = line.Trim();
                        first = false;
                    }
                    else
                    {
                        string[] parts = line.Split(new char[] { ' ' });
                        CultureEntry entry = new CultureEntry();
                        entry.Code = parts[0].Trim();
                        entry.__2089201813 = long.Parse(parts[1].Trim());
                        Cultures.Add(entry);
                    }
                    line = R.ReadLine();
                }
                R.Close();
            }

            return true;
        }

        public void SaveCultures()
		{
            // Writes the format that OpenDocument reads back and overwrites the previous file.
            // Cultures must not be null here.
            System.IO.StreamWriter F = new System.IO.StreamWriter(DataFolder + "\\UICultures.data");
            F.WriteLine(CultureName);
            foreach (CultureEntry U in Cultures)
            {
                F.WriteLine(U.Code + " " + U.__2089201813);
            }
            F.Flush();
            F.Close();
		}
        public string CultureName = "";
        public List<CultureEntry> Cultures = null;
        internal static void EnsureDirectory(string dir)
        {
            // Walks the path one segment at a time. Once a missing segment is found, every deeper
            // one is created, because it cannot exist yet.
            string[] folders = dir.Split(new char[] { '\\' });
            string S = folders[0];
            bool A = false;

            for (int i = 1; i < folders.Length; i++)
            {
                S += @"\" + folders[i];

                if (A || !System.IO.Directory.Exists(S))
                {
                    A = true;
                    System.IO.Directory.CreateDirectory(S);
                }
            }
        }

        public Document loadedDocument = null;
        /// <summary>
        /// Runs on the worker thread. Failures are recorded as Err and reported in a message box
        /// instead of being rethrown to BeginInvoke.
        /// </summary>
        public void LoadDocument()
        {
            try
            {
                loadedDocument = DocumentStore.LoadDocument(DocumentFolder, DocumentFileName, CultureName);
                ApplyLoadedDocument();
            }
            catch (Exception e)
            {
                DocumentStore.LoadStatus = LoadStatus.Error;
                System.Windows.MessageBox.Show(e.Message + "\r\n" + e.StackTrace);
            }
        }

        private void ApplyLoadedDocument()
        {
            // The node is built from a DependencyObject, so the work is sent to the thread that
            // owns this host.
            if (!Dispatcher.CheckAccess())
                Dispatcher.Invoke(DispatcherPriority.Normal, new WorkerDelegate(ApplyLoadedDocument));
            else
            {
                CurrentNode = DocumentStore.CreateDocumentRoot(loadedDocument);
            }
        }

        private delegate void VoidHandler();
    }
    public delegate void WorkerDelegate();
}
