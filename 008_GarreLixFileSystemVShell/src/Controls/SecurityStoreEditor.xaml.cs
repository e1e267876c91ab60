using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using GarreLix.FileSystem.VShell.Models;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.Dialogs;
using SecurityStoreRecord = GarreLix.FileSystem.Data.FileSystemVShellDB.SecurityStorage;

namespace GarreLix.FileSystem.VShell.Controls
{
  /// <summary>
  /// Interaction logic for SecurityStoreEditor.xaml
  /// </summary>
  public partial class SecurityStoreEditor : UserControl
   {
    /// <summary>
    /// Logs view template
    /// </summary>
    private bool isInitialized = false;
    /// <summary>
    /// The template is looked up once on the first Loaded event. It stays null if the resource is
    /// missing or is not a DataTemplate.
    /// </summary>
    private DataTemplate logsTemplate = null;

    
    public SecurityStoreEditor()
     { InitializeComponent();
     }
    private void SecurityStoreEditor_Loaded( object sender, RoutedEventArgs e )
     { if( !isInitialized )
        { isInitialized = true;
          logsTemplate = this.FindResource( "SecStoreLogsSetDataTemplate" ) as System.Windows.DataTemplate;
        }
     }
    /// <summary>
    /// Logs are reloaded on a context change only while the expander is open. Otherwise they load
    /// when it is next expanded.
    /// </summary>
    private void SecurityStoreEditor_DataContextChanged( object sender, DependencyPropertyChangedEventArgs e )
     {      if( detailsExpander.IsExpanded ) LoadLogs();
     }

    private void DetailsExpander_Expanded( object sender, RoutedEventArgs e )
     { LoadLogs();
     }
    private void LoadLogs()
     { ShellItemViewModel vf = this.DataContext as ShellItemViewModel;
       if( vf == null ) return;
       if( !vf.Folder.IsActivated ) vf.Folder.IsActivated = true /*first time activation*/;
       // SingleOrDefault throws if there is more than one SecurityStore node. When there is none,
       // page is null and the view is bound to nothing.
       DispatchedOperation page = vf.Folder.AllNodes.Where( d => d.Kind == NodeKind.SecurityStore ).SingleOrDefault() as DispatchedOperation;
       AsyncCallback after_load = ( d ) =>
        {
          // This runs as the BeginLoad callback when a load is needed, or at once when the page is
          // already loaded or missing, so the view is only bound to loaded data.
          logsView.LogTemplate = logsTemplate;
          logsView.DataContext = page;
        };
       // Paging limits are set only before the first load. A page that has already loaded keeps
       // its earlier settings.
       if( page != null && !page.IsLoaded ) { page.DefaultPageSize = 10; page.PageLimit = 20; page.BeginLoad( Dispatcher, after_load ); }
       else after_load( null );
       return;
     }

    /// <summary>
    /// Began the process of editing the request...
    /// </summary>
    private void EditButton_Click( object sender, RoutedEventArgs e )
     { SecurityStorageSettingsDialog dialog = new SecurityStorageSettingsDialog();
       dialog.InitialEntry = new CategoryLabels( true );
       // The dialog opens only when the record's KindName parses as an EntryKind, the entry
       // finishes preparing, and its request loads successfully.
       if( FillInitialEntry( dialog.InitialEntry ) )
        { dialog.InitialEntry.BeginPrepare( d =>
           { if( dialog.InitialEntry.Request != null )
              { dialog.InitialEntry.LoadRequest( ( s, r ) =>
                 {  if( r ) /*load request info*/
                     { dialog.IsDetailHidden = true;
                       if( dialog.ShowDialog() == true )
                        { // pass back edit dialog to the store data...
                          // The DataContext and selected record are read again after the dialog
                          // closes, so the edits go to whatever record is selected at that moment.
                          ShellItemViewModel vf = this.DataContext as ShellItemViewModel;
                          SecurityStoreRecord mydata = vf.Folder.SelectedRecord as SecurityStoreRecord;
                          mydata.KindName      = dialog.CurrentEntry.EntryKind.ToString();
                          mydata.FirstSetting  = dialog.CurrentEntry.FirstValue;
                          mydata.SecondSetting = dialog.CurrentEntry.SecondValue;
                          mydata.ThirdSetting  = dialog.CurrentEntry.ThirdValue;
                          mydata.FourthSetting = dialog.CurrentEntry.FourthValue;
                          mydata.Title         = dialog.CurrentEntry.Title;
                        }
                     }
                 } );
              }
             else MessageBox.Show( GarreLix.FileSystem.VShell.Properties.Resources._1202861618 );
           } ); /*wait for it to get ready...*/
        }
     }

    /// <summary>
    /// Retrieve (if any) access request data...
    /// </summary>
    private bool FillInitialEntry( CategoryLabels entry )
     { ShellItemViewModel vf = this.DataContext as ShellItemViewModel;
       SecurityStoreRecord record = vf.Folder.SelectedRecord as SecurityStoreRecord;

       StoreKinds.EntryKind kind;
       // TryParse also accepts numeric strings, and a number that matches no named member still
       // returns true.
       bool found = Enum.TryParse<StoreKinds.EntryKind>( record.KindName, out kind );
       if( found )
        { entry.Title = record.Title;
          entry.EntryKind = (StoreKinds.EntryKind) Enum.Parse( typeof( StoreKinds.EntryKind ), record.KindName );
          entry.FirstValue = record.FirstSetting;
          entry.SecondValue = record.SecondSetting;
          entry.ThirdValue = record.ThirdSetting;
          entry.FourthValue = record.FourthSetting;
        }
       return found;
     }
   }
}
