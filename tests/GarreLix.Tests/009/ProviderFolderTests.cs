using System;
using System.Collections.Generic;
using System.IO;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.VShell;
using GarreLix.FileSystem.VShell.DataProviders;

namespace GarreLix.Tests
{
   // The data providers' files in a temporary folder of the test's own: the program's data folders point at it
   // while the test runs, and it is deleted afterwards. The test project does not reference System.Data.Linq,
   // which the data context and its record sets derive from: they are reached by reflection.
   public abstract class ProviderFolderTests : IDisposable
   {
      protected readonly string root;

      protected ProviderFolderTests(string name)
      {
         root = Path.Combine(Path.GetTempPath(), name + Guid.NewGuid().ToString("N"));
         Directory.CreateDirectory(root);
         FileSystemContextBase.AppDataPath = root;
         FileSystemContextBase.MobileAppDataPath = root;
         DataContext.DatabasePath = root;
      }

      public virtual void Dispose()
      {
         Directory.Delete(root, true);
      }

      protected static void AnnounceLoaded(params object[] records)
      {
         typeof(FileSystemVShellDataContext).GetMethod("RaiseContextEvent").Invoke(null, new object[] { ContextEventKind.Loaded, null, records, "" });
      }

      protected static IEnumerable<ChangeSourceContext> FilesOf(Folder folder)
      {
         return (IEnumerable<ChangeSourceContext>)typeof(Folder).GetProperty("Files").GetValue(folder, null);
      }
   }
}
