using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GarreLix.FileSystem.Data.FileSystemVShellDB;
using GarreLix.FileSystem.VShell.DataProviders;
using Xunit;

namespace GarreLix.Tests
{
   // The providers' one lock for every folder's backup check (VirtualFolderExtensions.RunLocked and
   // SetBackupFlag).
   [Collection("data context")]
   public class DataProviderLockTests
   {
      // A check that throws (a null entry among a folder's child folders) leaves the lock free, so a
      // later call from another thread does not wait for ever.
      [Fact]
      public void ACheckThatThrowsReleasesTheLock()
      {
         Folder folder = new Folder { Folders = new List<FolderRecord> { null } };
         Assert.Throws<NullReferenceException>(() => VirtualFolderExtensions.RunLocked(folder, null, false));

         Folder other = new Folder();
         Assert.True(Task.Run(() => VirtualFolderExtensions.SetBackupFlag(other, true)).Wait(5000));
      }
   }
}
