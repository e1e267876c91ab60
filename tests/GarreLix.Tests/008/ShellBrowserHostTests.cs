using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.UI.FileSystemVShellDB;
using GarreLix.FileSystem.VShell;
using GarreLix.FileSystem.VShell.Controls;
using GarreLix.FileSystem.VShell.DataProviders;
using GarreLix.FileSystem.VShell.Models;
using GarreLix.FileSystem.VShell.Plugins;
using GarreLix.Tests.UIControls;
using Xunit;

namespace GarreLix.Tests
{
   // ShellBrowser hosting the shell (as when its database answers) starts the whole shell before the strip
   // is shown, opens ROOTDIR (the mail folder EmailFileBrowser hands over) in the strip once the shell reports its
   // load complete, and stops the shell when it is closed for good. The File set of the drive's root, read
   // on ROOTDIR's way in that first navigation, lists only the files DBSQLWHR selects. The shell's disk is a drive
   // of the test's own over a temporary folder, its plug-in folder one of the test's own (PluginLoaderTests' marker
   // plug-in); the window is made on an STA thread and never shown. Windows only: the window and the shell need WPF.
   // It sets both the data context's statics and the plug-in host's (PluginLoader, PluginPaths), which the
   // "data context" and "plug-in domains" collections guard each, so it runs alone.
   [Collection("shell host")]
   public class ShellBrowserHostTests : ShellNodeTests
   {
      const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;
      readonly string oldPlugins = PluginPaths._1857978494;

      public ShellBrowserHostTests() : base("h33host-") { }

      public override void Dispose()
      {
	 PluginPaths._1857978494 = oldPlugins;
	 base.Dispose();
      }

      [WpfFact]
      public void TheHostStartsTheWholeShellOpensRootDirAndStopsIt()
      {
	 string mail = Path.Combine(root, "mail");
	 Directory.CreateDirectory(mail);
	 File.WriteAllText(Path.Combine(root, "1.eml"), "");
	 File.WriteAllText(Path.Combine(root, "2.txt"), "");
	 FileSystemSyncView.ResourceAssembly = typeof(QueryParser).Assembly;
	 FileSystemSyncView.IsInitialized = false;
	 string plugins = PluginLoaderTests.PluginFolder();
	 PluginPaths._1857978494 = plugins;
	 DriveEntry drive = StartProviders();
	 EmptyHub();
	 _1979174488._608999875.Source = new[] { new FileSystemTypeRecord { Key = drive.DriveId, Value = "disk" } };
	 _1979174488._1113136346.Source = new[] { new FolderRoot { EntryId = DataContext.RootId, MimeType = "home", Signature = root, FileName = Path.DirectorySeparatorChar.ToString() } };
	 _1979174488._1896272572.Source = new[] { new EntryCategory { CategoryId = "c1", CategName = "Virtual_Folders" } };
	 string config = FileSystemContextBase.AppDomainPath + "\\ApplcationSettings.sconfig";
	 File.Delete(config);
	 LoadCompletedHandler loaded = VirtualShellManager.LoadCompleted;
	 System.Windows.Window owner = VirtualShellManager.OwnerWindow;
	 ConnectionSettings settings = VirtualShellManager.ConnectionSettings;
	 string initial = VirtualShellManager.InitialDirectory;
	 Exception error = null;
	 var thread = new Thread(() =>
	 {
	    bool closed = false;
	    try
	    {
	       var window = new ShellBrowser { ROOTDIR = mail, DBSQLWHR = "FileExt == \".eml\"" };
	       typeof(ShellBrowser).GetMethod("HostShell", Hidden).Invoke(window, null);
	       Assert.Equal("home", VirtualShellManager.RootNode.Title);
	       Assert.Equal("Virtual_Folders", Assert.Single(VirtualShellManager.Categories).Name);
	       Assert.True(SpinWait.SpinUntil(() => PluginLoader.loadedHandlers.Count > 0, TimeSpan.FromMinutes(1)));
	       Assert.Equal("Marker", PluginLoader.loadedHandlers.Where(a => a.BaseDir.TrimEnd('\\', '/') == plugins).SelectMany(a => a.Descriptors).Single().Name);
	       var strip = (FileSelectionStrip)typeof(ShellBrowser).GetField("strip", Hidden).GetValue(window);
	       VShellNode opened = ((FolderBrowser)typeof(FileSelectionStrip).GetField("Browser", Hidden).GetValue(strip)).SelectedFolder;
	       Assert.Equal(mail, opened.FullName);
	       Assert.Equal(new[] { "1.eml" }, Set(opened.ParentSet.Owner, NodeKind.File).Items.Select(d => ((VShellNode)d).Name));

	       ExportAdaptor adaptor = PluginLoader.adaptor;
	       window.Closex();
	       closed = true;
	       Assert.True(File.Exists(config));
	       Assert.Throws<AppDomainUnloadedException>(() => adaptor.NodesInfo);
	       Assert.Empty(PluginLoader.loadedHandlers);
	    }
	    catch (Exception e) { error = e; }
	    finally
	    {
	       if (!closed) VirtualShellManager.Shutdown();
	       VirtualShellManager.LoadCompleted = loaded;
	       VirtualShellManager.OwnerWindow = owner;
	       VirtualShellManager.ConnectionSettings = settings;
	       VirtualShellManager.InitialDirectory = initial;
	       DispatchedOperation.FileFilter = null;
	    }
	 });
	 thread.SetApartmentState(ApartmentState.STA);
	 thread.Start();
	 thread.Join();
	 Assert.Null(error);
      }
   }

   [CollectionDefinition("shell host", DisableParallelization = true)]
   public class ShellHostCollection { }
}
