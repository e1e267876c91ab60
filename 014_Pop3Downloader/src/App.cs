#pragma warning disable 1591

namespace Pop3Downloader {
    using System;
    using Pop3Downloader.ViewModels;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Diagnostics;
    using System.Linq.Expressions;
    using System.Windows.Controls.Primitives;
    using System.Xml.Serialization;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Ink;
    
    
    /// <summary>
    /// App
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
    public class App : System.Windows.Application {
        
        private bool _contentLoaded;
        
        protected override void OnStartup(System.Windows.StartupEventArgs e) {
            base.OnStartup(e);
        }

        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            this.StartupUri = new System.Uri("MainWindow.xaml", System.UriKind.Relative);
            System.Uri resourceLocater = new System.Uri("/Pop3Downloader;component/app.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
        
        /// <summary>
        /// Main
        /// </summary>
        [System.STAThreadAttribute()]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public static void Main() {
            App app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }
}

#pragma warning restore 1591
