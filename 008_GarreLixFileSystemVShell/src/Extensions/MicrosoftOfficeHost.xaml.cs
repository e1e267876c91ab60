/*
 * Hosts an optional Office document viewer that MEF finds in the Extensions\Visual folder, and
 * points that viewer at the file behind the node set as DataContext. The constructor first counts
 * the exports of the viewer contract. Only when exactly one exists does it compose itself, which
 * fills the OfficeView import, put that view in ContentHost and show the viewer panel; otherwise
 * it shows the status text instead. Later changes of DataContext set the viewer's SourceUri from
 * the node's file item.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GarreLix.FileSystem.VShell.Interfaces;
using GarreLix.FileSystem.VShell.Models;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
// The explorer item an Office node holds is the file view (FileEntry) it shows, as BrowseableExplorerHost
// reads a node's item (our choice: Models.ExplorerItem is a child kind's tick box, no file).
using ExplorerItem = GarreLix.FileSystem.UI.FileSystemVShellDB.FileEntry;

namespace GarreLix.FileSystem.VShell.Extensions
{
    /// <summary>
    /// Interaction logic for MicrosoftOfficeHost.xaml
    /// </summary>
    public partial class MicrosoftOfficeHost
    {
        public MicrosoftOfficeHost()
        {
            InitializeComponent();

            // A relative path, which the catalog resolves against the application's base
            // directory.
            var cat = new DirectoryCatalog("Extensions\\Visual");
            var contractName = AttributedModelServices.GetContractName(typeof(IMicrosoftOfficeView));
            // Counting the matches first keeps ComposeParts from running when zero or several
            // exports would make an exactly-one import fail.
            var parts = cat.GetExports(new ImportDefinition(d => d.ContractName == contractName, contractName, ImportCardinality.ExactlyOne, true, true)).ToList();
            if (parts.Count() == 1)
            {
                var container = new CompositionContainer(cat);
                container.ComposeParts(this);
                this.ContentHost.Content = this.OfficeView;

                this.ViewerPanel.Visibility = System.Windows.Visibility.Visible;
                this.StatusText.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
                if (parts.Count() == 0)
                {
                    this.ViewerPanel.Visibility = System.Windows.Visibility.Collapsed;
                    this.StatusText.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    // With several matching exports, nothing is composed, so OfficeView stays
                    // null.
                    this.ViewerPanel.Visibility = System.Windows.Visibility.Collapsed;
                    this.StatusText.Visibility = System.Windows.Visibility.Visible;
                    this.StatusText.Text = "???";
                }
        }


        private IMicrosoftOfficeView officeView;
        [Import(typeof(IMicrosoftOfficeView))]
        private IMicrosoftOfficeView OfficeView
        {
            get { return officeView; }
            set { officeView = value; }
        }
        
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (DataContext == null || !(DataContext is VShellNode))
                return;
            // OfficeView stays null unless the constructor found exactly one export, so without it
            // no source is ever set.
            if (this.OfficeView == null)
                return;

            var node = DataContext as VShellNode;
            var item = node.__1583061360 as ExplorerItem;
            // A node whose item is not a file view leaves the current source unchanged.
            if (item == null)
                return;
            // The cast throws InvalidCastException if the exported view does not also implement
            // IBrowseableExplorer.
            var explorer = (IBrowseableExplorer)this.OfficeView;
            // The Uri constructor throws if the item's string is not an absolute URI or a rooted
            // file path.
            explorer.SourceUri = new Uri(item.__411199474);
        }

    }
}
