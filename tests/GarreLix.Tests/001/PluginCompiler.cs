using System;
using System.CodeDom.Compiler;
using System.IO;
using Microsoft.CSharp;

namespace GarreLix.Tests
{
   /// <summary>
   /// Test helper: compiles a small plug-in assembly from source into a given file, referencing
   /// assemblies from the test's own folder (the project holds no plug-in implementation).
   /// </summary>
   internal static class PluginCompiler
   {
      public static string NewDir()
      {
	 string dir = Path.Combine(Path.GetTempPath(), "glx-plugins-" + Guid.NewGuid().ToString("N"));
	 Directory.CreateDirectory(dir);
	 return dir;
      }

      public static void Compile(string file, string source, params string[] references)
      {
	 Directory.CreateDirectory(Path.GetDirectoryName(file));
	 var options = new CompilerParameters { OutputAssembly = file, GenerateExecutable = false };
	 options.ReferencedAssemblies.Add("System.dll");
	 foreach (string r in references)
	    options.ReferencedAssemblies.Add(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, r));
	 CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(options, source);
	 if (results.Errors.HasErrors)
	    throw new InvalidOperationException(results.Errors[0].ToString());
      }
   }
}
