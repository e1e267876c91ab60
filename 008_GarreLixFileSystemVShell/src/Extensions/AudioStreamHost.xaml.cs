/*
 * Hosts a media player loaded from the Extensions\Visual folder and plays the file behind the
 * current TreeItem. When playback ends and auto-advance is checked, it moves on to the next file
 * in the same list. The constructor composes the player through MEF only when exactly one export
 * matches the IMediaStreamPlayer contract, then shows it in contentPresenter. A TreeItem set as
 * DataContext becomes currentItem, and if it wraps a FileSourceNode, that node's __1393520307
 * becomes the player's source. On a MediaFinished routed event, the next file item is selected,
 * the player is pointed at it, and an ItemSelectedArgs event names the new and previous items.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition.Primitives;
using System.Linq;
using System.Windows;

namespace GarreLix.FileSystem.VShell.Extensions {
    
    public partial class AudioStreamHost : System.Windows.Controls.UserControl {
        private GarreLix.FileSystem.VShell.Models.TreeItem currentItem;
        
        /// <summary>
        /// MEF fills this private property during ComposeParts; it stays null when no single
        /// matching export is found.
        /// </summary>
        [System.ComponentModel.Composition.ImportAttribute(typeof(GarreLix.FileSystem.VShell.Interfaces.IMediaStreamPlayer))]
        private GarreLix.FileSystem.VShell.Interfaces.IMediaStreamPlayer Player {
            get { return mediaPlayer;}
            set { mediaPlayer = value;}
        }

        private GarreLix.FileSystem.VShell.Interfaces.IMediaStreamPlayer mediaPlayer;

        public AudioStreamHost() {
            currentItem = null;

            InitializeComponent();
            this.AddHandler(ComponentEvents.MediaFinishedEvent , new RoutedEventHandler(OnMediaFinished));

            var catalog = new System.ComponentModel.Composition.Hosting.DirectoryCatalog("Extensions\\Visual");
            var collectionName = System.ComponentModel.Composition.AttributedModelServices.GetContractName(typeof(GarreLix.FileSystem.VShell.Interfaces.IMediaStreamPlayer));

            // The ExactlyOne cardinality mirrors the Import on Player, so the export count checked
            // below tells whether composition can succeed.
            var importDefinition = new System.ComponentModel.Composition.Primitives.ImportDefinition((definition) => definition.ContractName == collectionName,
                collectionName,
                ImportCardinality.ExactlyOne,
                true, // isRecomposable
                true); // isPrerequisite

            // Aggregate all the contracts which match the criteria
            IList<System.Tuple<System.ComponentModel.Composition.Primitives.ComposablePartDefinition, System.ComponentModel.Composition.Primitives.ExportDefinition>> exports = catalog.GetExports(importDefinition).ToList();
            // With zero or several exports, composition is skipped, Player stays null and nothing
            // is shown.
            if (exports.Count == 1) {
                var container = new System.ComponentModel.Composition.Hosting.CompositionContainer(catalog);
                System.ComponentModel.Composition.AttributedModelServices.ComposeParts(container, this);
                contentPresenter.Content = Player;
            }
        }

        private void OnDataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e) {
            // Any other DataContext leaves currentItem and the player source unchanged.
            if (this.DataContext is GarreLix.FileSystem.VShell.Models.TreeItem) {
                currentItem = this.DataContext as GarreLix.FileSystem.VShell.Models.TreeItem;
                if (Player != null && currentItem.__1583061360 is GarreLix.FileSystem.UI.FileSystemVShellDB.FileSourceNode)
                    Player.SourceUri = new System.Uri((currentItem.__1583061360 as GarreLix.FileSystem.UI.FileSystemVShellDB.FileSourceNode).__1393520307);
            }
        }
        
        private void OnMediaFinished(object sender, System.Windows.RoutedEventArgs e) {
            if (autoAdvanceCheckBox.IsChecked == true) {

                var finishedItem = currentItem;
                // If the current item is not a file, e.Handled is left as it was.
                if (currentItem.__1583061360 is GarreLix.FileSystem.UI.FileSystemVShellDB.FileSourceNode) {
                    // The finished item loses its mark before the search, even if no next file is
                    // found.
                    finishedItem.__465272469 = false;

                    bool play = false;
                    for (var i = 0; i < finishedItem.__919310546._2132967262.Count; i++) {
                        // Finds the finished item in its __919310546._2132967262 list by
                        // reference, then scans only the items after it and skips those that are
                        // not files. Example: in [A file, B other, C file] with A finished, i is
                        // 0; j=1 reaches B and continues, and j=2 selects C. If the finished item
                        // is last, play stays false.
                        if (finishedItem.__919310546._2132967262[i] == finishedItem) {
                            for (int j = 1; i + j < finishedItem.__919310546._2132967262.Count; j++) {
                                var previousItem = finishedItem;
                                var nextItem = finishedItem.__919310546._2132967262[i + j] as GarreLix.FileSystem.VShell.Models.TreeItem;

                                if (nextItem.__1583061360 is GarreLix.FileSystem.UI.FileSystemVShellDB.FileSourceNode) {
                                    currentItem = nextItem;
                                    currentItem.__465272469 = true;
                                    Player.SourceUri = new System.Uri((currentItem.__1583061360 as GarreLix.FileSystem.UI.FileSystemVShellDB.FileSourceNode).__1393520307);
                                    play = true;

                                    var args = new ItemSelectedArgs(GarreLix.FileSystem.VShell.Controls._1637475228.__187992654, this);
                                    args._378564074 = currentItem;
                                    args.__920522835 = previousItem;
                                    args._170148343 = true;
                            
                                    // Raised from this control, so ancestors can follow the
                                    // automatic change of selection.
                                    this.RaiseEvent(args);

                                    break;
                                }
                            } 
                            // Stops the outer scan once the finished item is found, whether or not
                            // a following file was found.
                            break;
                        }
                    }
                    // The event is marked handled only when a next file was chosen; otherwise it
                    // keeps routing.
                    e.Handled = play;
                }
            } else e.Handled = false;
        }
    }
}
