using System;
using System.IO;
using System.Reflection;
using GarreLix.FileSystem.VShell.Extensions;
using Xunit;

namespace GarreLix.Tests
{
   public class AssemblyBootstrapTests
   {
      static Assembly Resolve(string name, Assembly requester)
      {
         var m = typeof(AssemblyBootstrap).GetMethod("ResolveResource", BindingFlags.NonPublic | BindingFlags.Static);
         return (Assembly)m.Invoke(null, new object[] { null, new ResolveEventArgs(name, requester) });
      }

      [Fact]
      public void ViewerResourcesAreFoundInTheirExtensionFolder()
      {
         // A viewer "CGWAttributes" asking for "Some.Viewer.resources" is served from Extensions/Visual/Viewer.
         var requester = typeof(GarreLix.Assemblies.AssemblyEntry).Assembly;
         string root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Extensions");
         string dir = Path.Combine(root, "Visual", "Viewer");
         Directory.CreateDirectory(dir);
         try
         {
            File.Copy(requester.Location, Path.Combine(dir, "CGWAttributes.dll"), true);
            Assert.Null(Resolve("Some.Viewer", requester));
            var found = Resolve("Some.Viewer.resources", requester);
            Assert.Equal(Path.GetFullPath(Path.Combine(dir, "CGWAttributes.dll")), Path.GetFullPath(found.Location));
            // A requester with no DLL in the folder gets nothing.
            Assert.Null(Resolve("Some.Viewer.resources", typeof(AssemblyBootstrapTests).Assembly));
         }
         finally { Directory.Delete(root, true); }
      }
   }
}
