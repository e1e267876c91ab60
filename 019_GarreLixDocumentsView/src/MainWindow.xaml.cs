/*
 * Runs the document reader in a window or in a user control. Both start Host.LoadDocument on a
 * background thread and connect readerView to the loaded data on the UI thread. An address
 * requested before the load has completed is stored and opened once it has. Culture choices go
 * back to the host when the window closes or SaveCultures is called. Unless ForceClose or
 * AllowClose is set, closing the window only hides it.
 */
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
		private ReaderHost Host;
		public bool AllowClose = false;
		public bool IsLoading = false;
		#endregion
        public MainWindow(ReaderHost host)
		{
            Host = host;
            InitializeComponent();
            // Written back to the host in Window_Closed.
            readerView.SavedCultures = Host.Cultures;
        }
        /// <summary>
        /// The page (a node id) the reader shows: at once if the document is in, else when its load has completed.
        /// </summary>
        public string DocumentPath { set { documentPath = value; if (documentLoaded) NavigateTo(value); } }
        private string documentPath = null;
        private bool documentLoaded = false;
        /// <summary>
        /// Goes straight to readerView, with no check that the document has been loaded.
        /// </summary>
        public bool NavigateTo(string address) { return readerView.SelectNodeByPath(address); }
        #region private bool forceClose = false;
        private bool forceClose = false;
        #endregion
        /// <summary>
        /// Set by the program that owns the window before it closes it for good (mail programs' Exit).
        /// </summary>
        public bool ForceClose { get { return forceClose; } set { forceClose = value; } }
        private void Window_Loaded(object sender, RoutedEventArgs e)
		{
            // The delegate's BeginInvoke runs LoadDocument on a pool thread and calls
            // LoadCompleted there. The reader stays disabled with a wait cursor until then.
            WorkerDelegate StartLoad = new WorkerDelegate(Host.LoadDocument);
            AsyncCallback CallBack = new AsyncCallback(LoadCompleted);
            IAsyncResult R = StartLoad.BeginInvoke(CallBack, null);
            readerView.IsEnabled = false;
            Cursor = Cursors.Wait;
            IsLoading = true;
		}
        private void LoadCompleted(IAsyncResult result)
        {
            // Calls itself again synchronously through the dispatcher, so the UI is only touched
            // from its own thread.
            if (!Dispatcher.CheckAccess())
                Dispatcher.Invoke(DispatcherPriority.Normal, new AsyncCallback(LoadCompleted), result);
            else
            {
                Cursor = Cursors.Arrow;
                readerView.IsEnabled = true;
                // The reader is enabled again even if the load fails. The data and any stored path
                // are applied only on Success, so documentLoaded stays false otherwise.
                if (DocumentStore.LoadStatus == LoadStatus.Success)
                {
                    readerView.GeneratorOwner = Host;
                    readerView.RootNodes = Host.CurrentNode.Children;
                    readerView.Doc = Host.Doc;
                    documentLoaded = true;
                    if (documentPath != null)
                        NavigateTo(documentPath);
                }
            }
        }

        private void Window_Closed(object sender, EventArgs e)//Closed
        {
            Host.Cultures = readerView.SavedCultures;
            // CultureName becomes null when no culture is selected.
            Host.CultureName = readerView.selectedCulture == null ? null : readerView.selectedCulture.CulInfo.Name;
            Host.SaveCultures();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)//Closing
        {
            // Settings are saved and IsLoading is cleared whether the close goes ahead or the
            // window is only hidden.
            if (!forceClose && !AllowClose)
            {
                e.Cancel = true;
                Hide();
            }
            Properties.Settings.Default.Save();
            IsLoading = false;
        }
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
        /// <summary>
        /// The address is kept: before the document is in, the load opens it once it has completed.
        /// </summary>
        public bool NavigateTo(string address) { pendingAddress = address; return documentLoaded && readerView.SelectNodeByPath(address); }
        public void SaveCultures()
        {
            Host.Cultures = readerView.SavedCultures;
            // Reads selectedCulture directly, which the constructor sets.
            Host.CultureName = readerView.selectedCulture.CulInfo.Name;
            Host.SaveCultures();
        }


        private bool documentLoaded = false;
        /// <summary>
        /// The last requested address. It is kept after use, so LoadCompleted opens only the latest
        /// request.
        /// </summary>
        private string pendingAddress = null;
        #endregion

        private ReaderHost Host;
        public DocumentReaderControl(ReaderHost host)
        {
            Host = host;

            // The host's CultureName and the reader's selected culture both start from the
            // thread's current UI culture.
            Host.CultureName = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
            InitializeComponent();
            readerView.selectedCulture = new CultureItem(System.Threading.Thread.CurrentThread.CurrentUICulture);
            readerView.SavedCultures = Host.Cultures;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
            // Once the load has completed, a later Loaded event starts no new load.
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
                // Connects the reader to the host's nodes and document without checking
                // LoadStatus, then opens the stored address.
                readerView.GeneratorOwner = Host;
                readerView.RootNodes = Host.CurrentNode.Children;
                readerView.Doc = Host.Doc;

                documentLoaded = true;
                if (pendingAddress != null)
                    NavigateTo(pendingAddress);
            }
		}
	}

}
