using System;
using System.IO;
using System.Linq;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.VShell;
using GarreLix.FileSystem.VShell.DataProviders;
using Xunit;

namespace GarreLix.Tests
{
   // An application registered in the configuration (DataProviderStore.RegisterApplication, its audio
   // extensions through SetApplicationExtensions) and saved is read back at the next start by the audio
   // lookup (DataContext.GetAudioApplications), which resolves the application's file (DataContext.ResolveFile)
   // and reads it as a LookupResult. The file lies on a drive of the test's own, as in FolderScanTests.
   [Collection("data context")]
   public class ApplicationLookupTests : ProviderFolderTests
   {
      static readonly string Settings = FileSystemContextBase.AppDomainPath + "\\ApplcationSettings.sconfig";

      public ApplicationLookupTests() : base("p21apps-")
      {
         File.Delete(Settings);
         Directory.CreateDirectory(Path.Combine(root, "bin"));
         File.WriteAllText(Path.Combine(root, "bin", "player.exe"), "");
      }

      public override void Dispose()
      {
         File.Delete(Settings);
         base.Dispose();
      }

      [Fact]
      public void RegisteredApplicationIsReadBackAfterTheNextStart()
      {
         DataProviderStore.InitializeProviders(new RootSetGroupHost());
         DriveEntry drive = new DriveEntry { id = Guid.NewGuid().ToString(), RootPath = root, PathSeparator = Path.DirectorySeparatorChar.ToString(), _420817314 = true };
         AnnounceLoaded(drive);
         FileSystemVShellDataContext.EntryStore.DriveEntries.Add(drive);
         bool skip = false;
         ChangeSourceContext player = DataContext.ResolveFile(null, Path.Combine(root, "bin", "player.exe"), ref skip);
         DataProviderStore.RegisterApplication(player, "home", "Player", "2.1");
         DataProviderStore.SetApplicationExtensions(new AppEntry { LookupInfo = player, Extensions = "|mp3, wav|" }, "audio");
         DataProviderStore.SaveConfig(false);

         DataProviderStore.InitializeProviders(new RootSetGroupHost());
         AppEntry app = DataContext.GetAudioApplications(new AudioRequestContext { FileExtension = "|WAV|" }).Single();
         Assert.Equal(new[] { "Player", "2.1", "home", player.FileId }, new[] { app.Name, app.Version, app.Edition, app.AppId });
         Assert.Same(player, app.LookupInfo);
      }
   }
}
