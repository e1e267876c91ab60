using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.Models;

namespace GarreLix.FileSystem.VShell.Controls
{
  /// <summary>
  /// Interaction logic for VirtualFolderContent.xaml
  /// </summary>
  public partial class VirtualFolderContent : UserControl
   {
    #region Properties

    /// <summary>
    /// FolderView/DetailView selection property
    /// </summary>
    public bool IsTabMode
     {
      // Reads and writes go to the shared view controller, so every panel bound to ShowTabView
      // sees the same mode.
      get { return VirtualShellManager.ViewController.ShowTabView; }
      // The view is re-laid out immediately after the flag changes, because the toggle's click
      // handler is what actually swaps the visible panels.
      set { VirtualShellManager.ViewController.ShowTabView = value; ModeToggle_Click( this, null ); }
     }
    
    /// <summary>
    /// Page load request command
    /// </summary>
    public Action<DispatchedOperation> PageRequested = null;

    private DispatchedOperation currentOperation = null;
    private BackupStore currentStore = null;
    private int lastTabIndex = -1;
    
    #endregion // Properties


    #region Construction

    public VirtualFolderContent()
     {
      InitializeComponent();
      modeToggle.ToolTip = GarreLix.FileSystem.VShell.Properties.Resources._1998163342;
      modeToggle.DataContext = VirtualShellManager.ViewController;
      return;
     }

    /// <summary>
    /// Initialize the user interface
    /// </summary>
    public void ShowFolder( BackupStore store, DispatchedOperation cur_vf )
     {
      // NOTE: by default the first entry becomes the active one
      if( cur_vf.Entries.Count > 0 && cur_vf.IsLoaded )
       { bool bHasSelectedTab = false;
         // Entries that already have a selection are left as they are; only a loaded folder with
         // no selected entry has its first entry selected.
         foreach( FolderEntry d in cur_vf.Entries ) { if( d.IsSelected ) { bHasSelectedTab = true; break; } }
         if( !bHasSelectedTab ) { cur_vf.Entries[0].IsSelected = true; }
       }

      // save this virtual folder data...
      currentStore = store;
      currentOperation = cur_vf;

      // in tab mode show both the folder view and the page view
      if( IsTabMode )
       { if( cur_vf.IsLoaded == true )
          { pagePresenter.Content = null; /*start with empty style*/
            // Clearing the content first forces the presenter to rebuild its template even when
            // the same operation is assigned again.
            pagePresenter.Content = cur_vf;
          }
         else pagePresenter.Content = null;
         
         // The folder tab always shows the store, while the page tab stays empty until the
         // operation has loaded.
         folderPresenter.Content = store;

         // check if we need to expand everything...!
         if( contentTabs.Visibility == Visibility.Collapsed )
             ModeToggle_Click( this, null );
       }
      else
       { 
         // Setting the content to null first makes the presenter rebuild the view when the same
         // operation is shown again.
         singlePresenter.Content = null;
         singlePresenter.Content = cur_vf;
         // check if we need to expand everything...!
         if( singlePresenter.Visibility == Visibility.Collapsed )
             ModeToggle_Click( this, null );
       }
      return;
     }

    /// <summary>
    /// Handle data context changes...
    /// </summary>
    private void VirtualFolderContent_DataContextChanged( object sender, DependencyPropertyChangedEventArgs e )
     { currentStore = e.NewValue as BackupStore;
       // Any DataContext that is not a BackupStore clears the store but keeps the previous
       // operation. SingleOrDefault throws if more than one EncryptedContentsView node exists.
       if( currentStore != null )
         currentOperation = currentStore.Folder.ContentNodes.Where( d => d.Kind == NodeKind.EncryptedContentsView ).SingleOrDefault() as DispatchedOperation;
       return;
      }

    /// <summary>
    /// Handle selection changes here...
    /// </summary>
    private void ContentTabs_SelectionChanged( object sender, SelectionChangedEventArgs e )
     { int tab_index = contentTabs.SelectedIndex;

       // Tab 1 is the page tab. A load is requested only when the selection moves onto it from
       // another tab, so repeated events while it stays selected cause no new load.
       if( tab_index == 1 )
        { if( lastTabIndex == 1 ) return;
          if( currentOperation != null && PageRequested != null ) PageRequested( currentOperation );
        }
       lastTabIndex = contentTabs.SelectedIndex;
       return;
      }


    /// <summary>
    /// Change the UI view when required
    /// </summary>
    private void ModeToggle_Click( object sender, RoutedEventArgs e )
     { if( IsTabMode ) // show virtual folder view and detail view...
        { modeToggle.ToolTip = GarreLix.FileSystem.VShell.Properties.Resources.__1894009651;
          // make sure we show the tab control
          singlePresenter.Visibility = Visibility.Collapsed;
          contentTabs.Visibility = Visibility.Visible;

          // With no operation, both presenters keep whatever they showed before.
          if( currentOperation != null )
           { pagePresenter.Content = null; /*start fresh*/
             // An operation that has not loaded leaves the page tab empty. Tab mode asks for it
             // later, when the page tab is selected.
             if( currentOperation.IsLoaded ) pagePresenter.Content = currentOperation;

             folderPresenter.Content = currentStore;
           }
        }
       else // only show the virtual folder tab content
        { modeToggle.ToolTip = GarreLix.FileSystem.VShell.Properties.Resources._1998163342;
          // turn on the virtual folder view for display
          singlePresenter.Visibility = Visibility.Visible;
          contentTabs.Visibility = Visibility.Collapsed;

          // init the virtual folder contents view for display
          singlePresenter.Content = null;
          if( currentOperation != null )
           { singlePresenter.Content = currentOperation;
             // Single mode has no page tab to trigger loading, so a load is requested here for an
             // operation that has not loaded.
             if( !currentOperation.IsLoaded )
              { if( PageRequested != null ) PageRequested( currentOperation );
              }
           }
        }
       return;
     }


    #endregion // Construction

    }
}
