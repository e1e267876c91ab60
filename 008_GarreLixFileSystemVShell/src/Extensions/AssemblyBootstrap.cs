using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace GarreLix.FileSystem.VShell.Extensions
{
    /// <summary>
    /// Lets the viewer plug-ins of Extensions\Visual find their resources: a request "A.B.Viewer.resources" made
    /// by assembly "Mail.View" loads Extensions\Visual\Viewer\Mail.View.dll under the application base, as the mail
    /// programs' reader windows do. Hooked once, before a host builds its content.
    /// </summary>
    public static class AssemblyBootstrap
    {
        static bool initialized;
        static readonly Dictionary<string, Assembly> resourceAssemblies = new Dictionary<string, Assembly>();

        public static void Initialize()
        {
            if (initialized) return;
            initialized = true;
            AppDomain.CurrentDomain.ResourceResolve += ResolveResource;
        }

        static Assembly ResolveResource(object sender, ResolveEventArgs args)
        {
            if (!args.Name.EndsWith(".resources") || args.RequestingAssembly == null) return null;
            string key = args.RequestingAssembly.FullName;
            lock (resourceAssemblies)
            {
                Assembly asm;
                if (!resourceAssemblies.TryGetValue(key, out asm))
                {
                    string folder = args.Name.Substring(0, args.Name.Length - ".resources".Length);
                    folder = folder.Substring(folder.LastIndexOf('.') + 1);
                    string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Extensions", "Visual", folder,
                        key.Substring(0, key.IndexOf(',')).Trim() + ".dll");
                    asm = File.Exists(file) ? Assembly.LoadFile(file) : null;
                    resourceAssemblies.Add(key, asm);
                }
                return asm;
            }
        }
    }
}
