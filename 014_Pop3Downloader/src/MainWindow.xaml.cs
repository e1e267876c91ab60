#pragma warning disable 1591

namespace Pop3Downloader {
    using System;
    using Pop3Downloader.ViewModels;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.ComponentModel;
    using System.IO;
    using System.Linq.Expressions;
    using System.Windows.Controls.Primitives;
    using System.Xml.Serialization;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Ink;
    
    
    /// <summary>
    /// MainWindow
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public class MainWindow : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        private Pop3Downloader.ViewModels.MailboxViewModel viewModel;
        
        #line 6 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.DockPanel dockPanel;
        
        #line default
        #line hidden
        
        
        #line 10 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Menu menu;
        
        #line default
        #line hidden
        
        
        #line 11 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.MenuItem mailboxMenuItem;
        
        #line default
        #line hidden
        
        
        #line 59 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Primitives.ToggleButton topBarToggle;
        
        #line default
        #line hidden
        
        
        #line 74 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBox inputBox;
        
        #line default
        #line hidden
        
        
        #line 175 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Primitives.Popup popup;
        
        #line default
        #line hidden
        
        
        #line 189 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TabControl tabControl;
        
        #line default
        #line hidden
        
        
        #line 194 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.ColumnDefinition columnDefinition;
        
        #line default
        #line hidden
        
        
        #line 206 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.Slider zoomSlider;
        
        #line default
        #line hidden
        
        
        #line 211 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock titleText;
        
        #line default
        #line hidden
        
        
        #line 223 "..\..\MainWindow.xaml"
        internal System.Windows.Controls.TextBlock statusText;
        
        #line default
        #line hidden
        
        private bool _contentLoaded;
        
        private System.Collections.Generic.List<Pop3Downloader.ViewModels.MailItemViewModel> mailboxItems = new System.Collections.Generic.List<Pop3Downloader.ViewModels.MailItemViewModel>();
        
        private System.Windows.Media.Animation.Storyboard openTopBarStoryboard = null;
        
        private System.Windows.Media.Animation.Storyboard hideTopBarStoryboard = null;
        
        private bool isMenuOpen = false;

        public MainWindow() {
            System.Globalization.CultureInfo defaultCulture = null;
            if (!string.IsNullOrWhiteSpace(Pop3Downloader.Properties.Settings.Default.CurrentCulture)) {
                try {
                    defaultCulture = new System.Globalization.CultureInfo(Pop3Downloader.Properties.Settings.Default.CurrentCulture);
                    System.Threading.Thread.CurrentThread.CurrentCulture = defaultCulture;
                    System.Threading.Thread.CurrentThread.CurrentUICulture = defaultCulture;
                }
                catch {
                    defaultCulture = null;
                }
            }
            InitializeComponent();
            viewModel = new Pop3Downloader.ViewModels.MailboxViewModel(this);
            if (defaultCulture != null) viewModel.CurrentCulture = defaultCulture;
            viewModel.DocumentHost.Configure(Pop3Downloader.Properties.Settings.Default.DocumentHostSettings);
            this.DataContext = viewModel;
        }
        
        private void MainWindow_Loaded(object sender, System.Windows.RoutedEventArgs e) {
            System.Globalization.CultureInfo currentCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            System.Action<System.Globalization.CultureInfo> action =
            new System.Action<System.Globalization.CultureInfo>((x) => {
                System.Threading.Thread.CurrentThread.CurrentUICulture = x;
                System.Threading.Thread.CurrentThread.CurrentCulture = x;
                this.UpdateUI();
                viewModel.DocumentHost.Initialize();
            });
            action.BeginInvoke(currentCulture, null, null);
            mailboxItems.Add(new Pop3Downloader.ViewModels.MailItemViewModel());
            mailboxMenuItem.ItemsSource = mailboxItems;
        }
        
        private void UpdateUI() {
            if (!this.Dispatcher.CheckAccess()) {
                this.Dispatcher.Invoke((Action)UpdateUI);
                return;
            }
            viewModel.LoadSettings();
            if (viewModel.Items.Count > 0) {
                tabControl.SelectedIndex = 0;
            }
            else {
                if (!viewModel.HasPassphrase) {
                    viewModel.RefreshSites();
                }
            }
            if (!viewModel.IsDirectoryAvailable) {
                string mailboxesDefaultPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal).TrimEnd('\\') + "\\EmailBoxes";
                if (!System.IO.Directory.Exists(mailboxesDefaultPath)) System.IO.Directory.CreateDirectory(mailboxesDefaultPath);
                viewModel.RootStorePath = mailboxesDefaultPath;
                viewModel.IsDirectoryAvailable = true;
            }
            if (viewModel.RememberMailboxes) {
                if (openTopBarStoryboard == null) InitStoryboards();
                openTopBarStoryboard.Stop();
                hideTopBarStoryboard.Begin();
            }
        }
        
        private void ExitMenuItem_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.Close();
        }
        
        private void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            Pop3Downloader.ViewModels.MailboxViewModel vm = this.DataContext as Pop3Downloader.ViewModels.MailboxViewModel;
            vm.Exit();
        }
        
        private void MailboxMenuItem_SubmenuOpened(object sender, System.Windows.RoutedEventArgs e) {
            string[] files = System.IO.Directory.GetFiles(viewModel.RootStorePath, "*.mailboxes");
            mailboxItems = new System.Collections.Generic.List<Pop3Downloader.ViewModels.MailItemViewModel>();
            foreach(var file in files) {
                Pop3Downloader.ViewModels.MailItemViewModel box = new Pop3Downloader.ViewModels.MailItemViewModel();
                box.Folder = viewModel;
                string name = file.Substring(file.LastIndexOf('\\')+1);
                box.DisplayName = name.Substring(0, name.LastIndexOf('.'));
                mailboxItems.Add(box);
            }
            mailboxMenuItem.ItemsSource = mailboxItems;
        }

        private void MainWindow_Closed(object sender, System.EventArgs e) {
            if (!viewModel.IsDialogOpen) {
                viewModel.SaveSettings();
                Pop3Downloader.Properties.Settings.Default.Save();
            }
        }
        
        private void TabControl_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e) {
        }
        
        private void InitStoryboards() {
            openTopBarStoryboard = this.FindResource("OpenTopBar") as System.Windows.Media.Animation.Storyboard;
            openTopBarStoryboard.Completed += new System.EventHandler(OpenTopBar_Completed);
            hideTopBarStoryboard = this.FindResource("HideTopBar") as System.Windows.Media.Animation.Storyboard;
            hideTopBarStoryboard.Completed += new System.EventHandler(HideTopBar_Completed);
        }
        
        private void OpenTopBar_Completed(object sender, System.EventArgs e) {
            menu.Visibility = System.Windows.Visibility.Visible;
            topBarToggle.Visibility = System.Windows.Visibility.Visible;
        }
        
        private void HideTopBar_Completed(object sender, System.EventArgs e) {
            menu.Visibility = System.Windows.Visibility.Collapsed;
            topBarToggle.Visibility = System.Windows.Visibility.Collapsed;
        }
        
        private void DockPanel_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e) {
            if (Pop3Downloader.Properties.Settings.Default.AutoHideTopBar) {
                if (openTopBarStoryboard == null) InitStoryboards();
                openTopBarStoryboard.Begin();
                hideTopBarStoryboard.Stop();
            }
        }
        
        private void DockPanel_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e) {
            if (!isMenuOpen) {
                if (Pop3Downloader.Properties.Settings.Default.AutoHideTopBar) {
                    if (openTopBarStoryboard == null) InitStoryboards();
                    openTopBarStoryboard.Stop();
                    hideTopBarStoryboard.Begin();
                }
            }
        }
        
        private void MenuItem_SubmenuOpened(object sender, System.Windows.RoutedEventArgs e) {
            isMenuOpen = true;
        }
        
        private void MenuItem_SubmenuClosed(object sender, System.Windows.RoutedEventArgs e) {
            isMenuOpen = false;
            if (Pop3Downloader.Properties.Settings.Default.AutoHideTopBar) {
                if (openTopBarStoryboard == null) InitStoryboards();
                openTopBarStoryboard.Stop();
                hideTopBarStoryboard.Begin();
            }
        }
        
        private void ShowDocuments_Click(object sender, System.Windows.RoutedEventArgs e) {
            viewModel.ShowDocuments();
        }
        
        private void ShowFirstDocument_Click(object sender, System.Windows.RoutedEventArgs e) {
            viewModel.ShowDocument("035fe2658679dc4da48b12f6c6365488");
        }
        
        private void ShowSecondDocument_Click(object sender, System.Windows.RoutedEventArgs e) {
            viewModel.ShowDocument("b8c281f298488b4cb481c302da71f0f5");
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/Pop3Downloader;component/mainwindow.xaml", System.UriKind.Relative);
            #line 1 "..\..\MainWindow.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            
            #line 4 "..\..\MainWindow.xaml"
            ((Pop3Downloader.MainWindow)(target)).Loaded += new System.Windows.RoutedEventHandler(this.MainWindow_Loaded);
            
            #line default
            #line hidden
            
            #line 5 "..\..\MainWindow.xaml"
            ((Pop3Downloader.MainWindow)(target)).Closed += new System.EventHandler(this.MainWindow_Closed);
            
            #line default
            #line hidden
            
            #line 4 "..\..\MainWindow.xaml"
            ((Pop3Downloader.MainWindow)(target)).Closing += new System.ComponentModel.CancelEventHandler(this.MainWindow_Closing);
            
            #line default
            #line hidden
            return;
            case 2:
            this.dockPanel = ((System.Windows.Controls.DockPanel)(target));
            
            #line 6 "..\..\MainWindow.xaml"
            this.dockPanel.MouseEnter += new System.Windows.Input.MouseEventHandler(this.DockPanel_MouseEnter);
            
            #line default
            #line hidden
            
            #line 6 "..\..\MainWindow.xaml"
            this.dockPanel.MouseLeave += new System.Windows.Input.MouseEventHandler(this.DockPanel_MouseLeave);
            
            #line default
            #line hidden
            return;
            case 3:
            this.menu = ((System.Windows.Controls.Menu)(target));
            return;
            case 4:
            this.mailboxMenuItem = ((System.Windows.Controls.MenuItem)(target));
            
            #line 11 "..\..\MainWindow.xaml"
            this.mailboxMenuItem.SubmenuOpened += new System.Windows.RoutedEventHandler(this.MailboxMenuItem_SubmenuOpened);
            
            #line default
            #line hidden
            return;
            case 5:
            
            #line 13 "..\..\MainWindow.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.ExitMenuItem_Click);
            
            #line default
            #line hidden
            return;
            case 6:
            
            #line 18 "..\..\MainWindow.xaml"
            ((System.Windows.Controls.MenuItem)(target)).SubmenuOpened += new System.Windows.RoutedEventHandler(this.MenuItem_SubmenuOpened);
            
            #line default
            #line hidden
            
            #line 18 "..\..\MainWindow.xaml"
            ((System.Windows.Controls.MenuItem)(target)).SubmenuClosed += new System.Windows.RoutedEventHandler(this.MenuItem_SubmenuClosed);
            
            #line default
            #line hidden
            return;
            case 7:
            
            #line 20 "..\..\MainWindow.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.ShowDocuments_Click);
            
            #line default
            #line hidden
            return;
            case 8:
            
            #line 22 "..\..\MainWindow.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.ShowFirstDocument_Click);
            
            #line default
            #line hidden
            return;
            case 9:
            
            #line 24 "..\..\MainWindow.xaml"
            ((System.Windows.Controls.MenuItem)(target)).Click += new System.Windows.RoutedEventHandler(this.ShowSecondDocument_Click);
            
            #line default
            #line hidden
            return;
            case 10:
            this.topBarToggle = ((System.Windows.Controls.Primitives.ToggleButton)(target));
            return;
            case 11:
            
            #line 61 "..\..\MainWindow.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.ShowDocuments_Click);
            
            #line default
            #line hidden
            return;
            case 12:
            this.inputBox = ((System.Windows.Controls.TextBox)(target));
            return;
            case 13:
            this.popup = ((System.Windows.Controls.Primitives.Popup)(target));
            return;
            case 14:
            this.tabControl = ((System.Windows.Controls.TabControl)(target));
            
            #line 189 "..\..\MainWindow.xaml"
            this.tabControl.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.TabControl_SelectionChanged);
            
            #line default
            #line hidden
            return;
            case 15:
            this.columnDefinition = ((System.Windows.Controls.ColumnDefinition)(target));
            return;
            case 16:
            this.zoomSlider = ((System.Windows.Controls.Slider)(target));
            return;
            case 17:
            this.titleText = ((System.Windows.Controls.TextBlock)(target));
            return;
            case 18:
            this.statusText = ((System.Windows.Controls.TextBlock)(target));
            return;
            }
            this._contentLoaded = true;
        }
    }
}

#pragma warning restore 1591
