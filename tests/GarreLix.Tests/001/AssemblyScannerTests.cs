using System;
using System.IO;
using System.Linq;
using GarreLix.Assemblies;
using Xunit;

namespace GarreLix.Tests
{
   public class AssemblyScannerTests
   {
      const string Plugins = @"
[assembly: System.Reflection.AssemblyTitle(""{0} title"")]
[assembly: System.Runtime.InteropServices.Guid(""{1}"")]
{2}
public class Listed : System.ICloneable
{{ public string Name {{ get {{ return ""{0}""; }} }} public string Summary {{ get {{ return ""about {0}""; }} }} public object Clone() {{ return this; }} }}
public abstract class AbstractOne : System.ICloneable {{ public object Clone() {{ return this; }} }}
public class Unrelated {{ }}
";

      static string Source(string name, string guid, bool exclude)
      {
	 return string.Format(Plugins, name, guid, exclude ? "[assembly: GarreLix.Assemblies.ExcludeAssembly]" : "");
      }

      [Fact]
      public void ListsConcreteImplementorsWithNameSummaryAndRelativeDir()
      {
	 string dir = PluginCompiler.NewDir(), tag = Guid.NewGuid().ToString("N");
	 string guid = Guid.NewGuid().ToString();
	 PluginCompiler.Compile(Path.Combine(dir, "sub", "p" + tag + ".dll"), Source("p" + tag, guid, false));

	 AssemblyEntry[] found = new AssemblyScanner().GetAssemblies(dir, "System.ICloneable");

	 AssemblyEntry entry = Assert.Single(found);
	 Assert.Equal("sub", entry.RelativeDir);
	 Assert.Equal(guid, entry.ID);
	 Assert.Equal("p" + tag + " title", entry.Title);
	 PluginDescriptor plugin = Assert.Single(entry.Descriptors);
	 Assert.Equal("Listed", plugin.TypeName);
	 Assert.Equal("p" + tag, plugin.Name);
	 Assert.Equal("about p" + tag, plugin.Summary);
      }

      [Fact]
      public void LeavesOutAssembliesMarkedExcludeAssembly()
      {
	 string dir = PluginCompiler.NewDir(), tag = Guid.NewGuid().ToString("N");
	 PluginCompiler.Compile(Path.Combine(dir, "kept" + tag + ".dll"), Source("kept" + tag, Guid.NewGuid().ToString(), false));
	 PluginCompiler.Compile(Path.Combine(dir, "gone" + tag + ".dll"), Source("gone" + tag, Guid.NewGuid().ToString(), true), "CGWAttributes.dll");

	 AssemblyEntry[] found = new AssemblyScanner().GetAssemblies(dir, "System.ICloneable");

	 Assert.Equal(new[] { "kept" + tag }, found.Select(e => e.Descriptors[0].Name).ToArray());
      }
   }
}
