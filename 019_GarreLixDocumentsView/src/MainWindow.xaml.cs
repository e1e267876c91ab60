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
using GarreLix.Documents.Generators;

namespace GarreLix.Documents.View
{
	public partial class MainWindow : Window
	{
		#region members
		/// <summary>
		/// Shared by the window and the completion callback; it is supplied once in the constructor
		/// and is never replaced afterwards.
		/// </summary>
		private ReaderHost Host;
		public bool AllowClose = false;
		public bool IsLoading = false;
		#endregion
        /// <summary>
        /// The host has to be set before InitializeComponent so that the stored culture list can be
        /// handed to the reader view right after it is created.
        /// </summary>
        public MainWindow(ReaderHost host)
		{
            Host = host;
            InitializeComponent();
            readerView.__1376564335 = Host.Cultures;
        }
        public string DocumentPath { set { } }
        public bool NavigateTo(string address) { return readerView.__1302321988(address); }
        #region private bool forceClose = false;
        private bool forceClose = false;
        #endregion
        /// <summary>
        /// Loading runs on a thread-pool thread through BeginInvoke. The reader stays disabled with
        /// a wait cursor until LoadCompleted turns it back on.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
		{
            WorkerDelegate StartLoad = new WorkerDelegate(Host.LoadDocument);
            AsyncCallback CallBack = new AsyncCallback(LoadCompleted);
            IAsyncResult R = StartLoad.BeginInvoke(CallBack, null);
            readerView.IsEnabled = false;
            Cursor = Cursors.Wait;
            IsLoading = true;
		}
        /// <summary>
        /// This runs on the worker thread first and marshals itself to the dispatcher, so every UI
        /// property below is touched only on the UI thread.
        /// </summary>
        private void LoadCompleted(IAsyncResult result)
        {
            if (!Dispatcher.CheckAccess())
                Dispatcher.Invoke(DispatcherPriority.Normal, new AsyncCallback(LoadCompleted), result);
            else
            {
                Cursor = Cursors.Arrow;
                readerView.IsEnabled = true;
                // The node and document are handed over only when the load state is Done. After an
                // error the reader is still re-enabled, but it gets no content.
                if (__1256364767.__1494786561 == _701750286.Done)
                {
                    readerView.__702366588 = Host;
                    readerView.__1063133908 = Host.CurrentNode._1163304794;
                    readerView.Doc = Host.Doc;
                }
            }
        }

        /// <summary>
        /// The chosen culture is saved as null when the reader has no selection, so the first line
        /// of the culture file can be empty.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)//Closed
        {
            Host.Cultures = readerView.__1376564335;
            Host.CultureName = readerView.__1795290848 == null ? null : readerView.__1795290848.CulInfo.Name;
            Host.SaveCultures();
        }

        /// <summary>
        /// Unless a close is explicitly allowed, closing only hides the window so it can be shown
        /// again. Settings are still saved on every attempt.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)//Closing
        {
            if (!forceClose && !AllowClose)
            {
                e.Cancel = true;
                Hide();
            }
            Settings.Default.Save();
            IsLoading = false;
        }
    }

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
				return __1256364767.__1950620980;
			}
			set
			{
                __1256364767.__1950620980 = value;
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
					if (__1256364767._1361820189 == null)
					{
						if (!string.IsNullOrEmpty(Settings.Default._1361820189))
							documentFileName = Settings.Default._1361820189;
					}
					else
						documentFileName = __1256364767._1361820189;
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

                DocumentParser U = new DocumentParser();
                U._105446262(F);
                F.Close();

                ParseStatus S = (ParseStatus)U._194826145;
                // Only I/O and lock failures stop the open. Any other parse status goes on to
                // record the folder and file name.
                if (S == ParseStatus.IOError || S == ParseStatus.FileLocked)
                {
                    try
                    {
                        // The inner try falls back to the raw exception text if the localized
                        // message cannot be shown.
                        System.Windows.MessageBox.Show(Resources._1080288647);
                    }
                    catch (Exception e)
                    {
                        System.Windows.MessageBox.Show(e.Message + "\r\n" + e.StackTrace);
                    }
                    return false;
                }

                // Splits the full path at the last backslash. For example "C:\App\Doc.ud" becomes
                // the folder "C:\App" and the name "Doc.ud".
                __1256364767.__1950620980 = UD.Substring(0, UD.LastIndexOf('\\'));
                __1256364767._1361820189 = UD.Substring(UD.LastIndexOf('\\') + 1);
                __1256364767.__1341284621 = true;
            }

            __1256364767.__1567208296 = true;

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

        public DocumentData loadedDocument = null;
        /// <summary>
        /// Runs on the worker thread. Failures are recorded as Err and reported in a message box
        /// instead of being rethrown to BeginInvoke.
        /// </summary>
        public void LoadDocument()
        {
            try
            {
                loadedDocument = __1256364767.__1134134379(DocumentFolder, DocumentFileName, CultureName);
                ApplyLoadedDocument();
            }
            catch (Exception e)
            {
                __1256364767.__1494786561 = _701750286.Err;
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
                CurrentNode = __1256364767._1106160142(loadedDocument);
            }
        }

        private delegate void VoidHandler();
    }
    
    public partial class DocumentReaderControl : UserControl
	{
        #region members
        //==============================================
        #region public string Title
        public string Title
        {
            get
            {
                return readerView.Title;
            }
        }
        #endregion
        public bool NavigateTo(string address) { return readerView.__1302321988(address); }
        public void SaveCultures()
        {
            Host.Cultures = readerView.__1376564335;
            // Unlike the window, this assumes a culture is selected. A null selection throws here.
            Host.CultureName = readerView.__1795290848.CulInfo.Name;
            Host.SaveCultures();
        }


        private bool documentLoaded = false;
        #endregion

        private ReaderHost Host;
        public DocumentReaderControl(ReaderHost host)
        {
            Host = host;

            // The control starts from the current thread's UI culture rather than the saved
            // culture name.
            Host.CultureName = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
            InitializeComponent();
            readerView.__1795290848 = new CultureHolder(System.Threading.Thread.CurrentThread.CurrentUICulture);
            readerView.__1376564335 = Host.Cultures;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
            // The flag stops a second background load when the control is loaded again, for
            // example after being re-parented.
            if (!documentLoaded)
            {
                WorkerDelegate StartLoad = new WorkerDelegate(Host.LoadDocument);
                AsyncCallback CallBack = new AsyncCallback(LoadCompleted);
                IAsyncResult R = StartLoad.BeginInvoke(CallBack, null);
                readerView.IsEnabled = false;
                Cursor = Cursors.Wait;
            }
        }

        private void LoadCompleted(IAsyncResult result)
        {
            if (!Dispatcher.CheckAccess())
                Dispatcher.Invoke(DispatcherPriority.Normal, new AsyncCallback(LoadCompleted), result);
            else
            {
                Cursor = Cursors.Arrow;
                readerView.IsEnabled = true;
                readerView.__702366588 = Host;
                // There is no check on the load state here, so a failed load leaves CurrentNode
                // null and this line throws.
                readerView.__1063133908 = Host.CurrentNode._1163304794;
                readerView.Doc = Host.Doc;

                documentLoaded = true;
            }
		}
	}

    public delegate void WorkerDelegate();
}
