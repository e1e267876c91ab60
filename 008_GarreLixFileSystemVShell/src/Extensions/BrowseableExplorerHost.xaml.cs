using System;
using System.Linq;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using GarreLix.FileSystem.VShell.Interfaces;
using System.ComponentModel.Composition;
using System.Windows;

namespace GarreLix.FileSystem.VShell.Extensions
{
    public partial class BrowseableExplorerHost
    {
        public BrowseableExplorerHost()
        {
            InitializeComponent();
            // Parts are loaded from the Extensions\Visual folder, resolved against the working
            // directory, so the folder must exist there or the catalog throws.
            var catalog = new DirectoryCatalog(@"Extensions\Visual");
            var cname = AttributedModelServices.GetContractName(typeof(IBrowseableExplorer));
            // Composition is attempted only when exactly one IBrowseableExplorer export exists;
            // otherwise the host stays empty instead of failing on a missing or ambiguous import.
            var query = catalog.GetExports(new ImportDefinition(e => e.ContractName == cname, cname, ImportCardinality.ExactlyOne, true, true));
            if (query.Count() == 1)
            {
                // The container is created and then dropped without disposal, so the composed part
                // must not depend on it after this point.
                var cc = new CompositionContainer(catalog);
                cc.ComposeParts(this);
                ContentHost.Content = _BrowseableExplorer;
            }
        }
        [Import(typeof(IBrowseableExplorer))]
        IBrowseableExplorer _BrowseableExplorer { get; set; }

        private void UserControl_DataContextChanged_1(object sender, DependencyPropertyChangedEventArgs e)
        {
            // With no explorer part loaded, data-context changes are ignored.
            if (DataContext is Models.VShellNode && _BrowseableExplorer != null)
            {
                // ActualData must be a FileEntry; any other type yields null and the source is
                // left unchanged.
                var d = ((DataContext as Models.VShellNode).ActualData as UI.FileSystemVShellDB.FileEntry);
                if (d != null)
                    _BrowseableExplorer.SourceUri = new Uri(d.FullPath);
            }
        }
    }
}
